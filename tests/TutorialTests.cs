using UnityEngine;
using Xunit;

public class TutorialTests : Harness
{
    // Each step's buttons in turn, the jump (time stays slowed) and the trick; the end saves the tutorial and opens the menu.
    [Fact]
    public void TutorialPassedUnlocksTheMenu()
    {
        Start("menu");
        Play("click Tutorial", "click Outfit", "click Outfit0", "click Tricks", "click Slot0", "click Trick0",
            "click TricksMenu/Buy", "click Start", "wait 2.8", "tap 14 4", "wait 1.5");
        Assert.Equal(0.1f, Time.timeScale, 3);
        Play("click Slot0", "wait 8");
        Assert.Contains("text Tutorial/End/Hint: Tutorial complete!", Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial", 0));
        Play("click End/Menu");
        Assert.Contains("button Canvas/MainMenu/LevelMode\n", Screen());
    }

    // Out of turn: only the step's buttons can be clicked, and a step's event before its turn changes nothing.
    [Fact]
    public void TutorialIgnoresOutOfTurnSteps()
    {
        Start("Tutorial");
        Assert.Contains("can't click Tricks", Play("click Tricks"));
        Assert.Contains("can't click Start", Play("click Start"));
        Play("click Outfit");
        Assert.Equal(TutorialState.outfit, TutorialManager.instance.tutorialState);
        TricksMenu.OnOpen();
        Assert.Equal(TutorialState.outfit, TutorialManager.instance.tutorialState);
        Assert.Contains("can't click OutfitMenu/Close", Play("click OutfitMenu/Close"));
        Play("click Outfit0");
        Assert.Equal(TutorialState.openTricks, TutorialManager.instance.tutorialState);
        Assert.Contains("can't click Outfit", Play("click Outfit"));
        Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
    }
}
