using UnityEngine;
using Xunit;

public class KillerTests : Harness
{
    // A hit bot darkens and bleeds, a killed one counts; all killed wins, pays and unlocks the next level.
    [Fact]
    public void AllTargetsKilledWinsTheLevel()
    {
        Start("KillerMode0", "tutorial=1", "killerLevelReward0=50", "maxKillerLevelID=1");
        Assert.Contains("text KillerGameCanvas/Attempts/Count: 3/3", Screen());
        Assert.Equal("Sword(Clone)", StickmanStateMachine.instance.limbs[5].transform.GetChild(1).name);
        Jump(15, .5f);
        Assert.Equal("Sword(Clone)", StickmanLimbsController.slc.limbs[5].transform.GetChild(1).name);
        Assert.Contains("sound: Ouch", Play("wait 8"));
        string screen = Screen();
        Assert.Contains("text KillerGameCanvas/Targets/Count: 1/2", screen);
        Assert.Contains("text KillerGameCanvas/Attempts/Count: 2/3", screen);
        Jump(14, 4);
        Play("wait 8");
        Assert.Contains("text KillerGameCanvas/Win/Reward: +50 coins", Screen());
        Assert.Equal(50, Economy.instance.money);
        Assert.Equal(2, PlayerPrefs.GetInt("KillerModeLevel0"));
        Assert.Equal(1, PlayerPrefs.GetInt("KillerModeLevel1"));
        Assert.Contains("scene: KillerMode1", Play("click Win/Next"));
    }

    // A hard hit on a limb with no target is taken without an error and counts nothing.
    [Fact]
    public void HardHitOnALimbWithoutATarget()
    {
        Start("KillerMode0", "tutorial=1");
        foreach (var limb in Object.FindObjectsOfType<StickmanBotLimb>())
            limb.stickmanBot = null;
        string output = Jump(15, .5f) + Play("wait 8");
        Assert.DoesNotContain("exception", output);
        Assert.Contains("text KillerGameCanvas/Targets/Count: 0/2", Screen());
    }

    // Each jump uses an attempt; with none left and targets standing, the level fails.
    [Fact]
    public void AttemptsRunOutAndTheLevelFails()
    {
        Start("KillerMode0", "tutorial=1");
        for (int i = 0; i < 3; i++)
        {
            Jump(12, 2);
            Play("wait 8");
        }
        Assert.Contains("text KillerGameCanvas/Fail/Targets: 0/2", Screen());
        Assert.Equal(0, Economy.instance.money);
        Assert.Equal(0, PlayerPrefs.GetInt("KillerModeLevel0"));
    }
}
