using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Harness
{
    // On a first run only the tutorial can be played, and its button animates.
    [Fact]
    public void FirstRunOffersOnlyTheTutorial()
    {
        Start("menu");
        string screen = Screen();
        Assert.Contains("button Canvas/MainMenu/LevelMode (not interactable)", screen);
        Assert.Contains("button Canvas/MainMenu/KillerMode (not interactable)", screen);
        Assert.Equal("tutorialButton", MainMenuCanvas.instance.tutorialButtonAnim.state);
        Assert.Contains("can't click LevelMode", Play("click LevelMode"));
        Assert.Contains("scene: Tutorial", Play("click Tutorial"));
    }

    // The music starts once and goes on across scenes; Mute silences it, swaps the icon and is kept.
    [Fact]
    public void MusicPlaysAcrossScenesAndMuteIsRemembered()
    {
        Start("menu", "tutorial=1");
        string output = Play("click LevelMode", "click LevelModeMenu/Level0", "click Menu", "click Mute");
        Assert.DoesNotContain("sound: theme", output);
        Assert.True(MusicManager.instance.GetComponent<AudioSource>().isPlaying);
        Assert.Contains("image Canvas/MainMenu/Mute: music-off", Screen());
        Assert.Equal(0f, MusicManager.instance.GetComponent<AudioSource>().volume);
        Start("menu");
        Assert.Contains("image Canvas/MainMenu/Mute: music-off", Screen());
        Assert.Equal(0f, MusicManager.instance.GetComponent<AudioSource>().volume);
        Play("click Mute");
        Assert.Equal(0.5f, MusicManager.instance.GetComponent<AudioSource>().volume);
        Assert.Contains("image Canvas/MainMenu/Mute: music-on", Screen());
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Start("menu");
        Assert.Contains("open: market://details?id=" + Application.identifier, Play("click Rate"));
    }

    // Locked, unlocked and passed levels from saved progress; a locked level does nothing; Back closes.
    [Fact]
    public void LevelMenuShowsProgressAndLoadsOpenLevels()
    {
        Start("menu", "tutorial=1", "LevelModeLevel0=2");
        Play("click LevelMode");
        string screen = Screen();
        Assert.Contains("image Canvas/LevelModeMenu/Level0/Win: star", screen);
        Assert.Contains("image Canvas/LevelModeMenu/Level1/Lock: lock", screen);
        Assert.DoesNotContain("scene:", Play("click LevelModeMenu/Level1"));
        Play("click LevelModeMenu/Back", "wait 1");
        Assert.DoesNotContain("LevelModeMenu", Screen());
        Play("click LevelMode");
        Assert.Contains("scene: LevelMode0", Play("click LevelModeMenu/Level0"));
    }

    // A locked sandbox level is bought after a confirmation; with too few coins nothing happens.
    [Fact]
    public void SandboxLevelIsBoughtWithCoins()
    {
        Start("menu", "tutorial=1", "money=99");
        Play("click SandboxMode", "click Level1/Lock/Buy");
        Assert.DoesNotContain("Confirm", Screen());
        Economy.instance.AddMoney(21);
        Play("click Level1/Lock/Buy", "click Confirm/Yes");
        Assert.Equal(20, Economy.instance.money);
        Assert.Equal(1, PlayerPrefs.GetInt("SandboxModeLevel1"));
        Assert.Contains("text Canvas/SandboxModeMenu/Coins: 20", Screen());
        Assert.Contains("scene: SandboxMode1", Play("click SandboxModeMenu/Level1"));
    }

    // The level rewards are stored for the killer scenes.
    [Fact]
    public void KillerMenuStoresRewardsAndLoadsLevels()
    {
        Start("menu", "tutorial=1");
        Play("click KillerMode");
        Assert.Equal(100, PlayerPrefs.GetInt("killerLevelReward1"));
        Assert.Contains("scene: KillerMode0", Play("click KillerModeMenu/Level0"));
        Assert.Equal(50, KillerGameManager.instance.levelReward);
    }
}
