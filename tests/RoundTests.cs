using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : Harness
{
    static Rigidbody2D RootSpine { get { return StickmanLimbsController.slc.GetLimb((short)StickmanLimbsController.Limbs.ROOT_SPINE); } }

    // The run to the launcher slows time; a tap launches the ragdoll, which the camera follows and zooms on.
    [Fact]
    public void TapAtTheLauncherJumpsAsARagdoll()
    {
        Start("LevelMode0", "tutorial=1");
        Play("click Start", "wait 2.8");
        Assert.True(Time.timeScale < 1f);
        Play("tap 14 4", "wait 0.5");
        var path = PathDrawer.instance.trackables[0].line;
        int points = path.positionCount;
        Play("wait 0.5");
        Assert.True(points > 0 && path.positionCount > points);
        Assert.Equal(StickmanState.physicsed, StickmanStateMachine.instance.state);
        Assert.True(RootSpine.velocity.x > 0 && RootSpine.position.y > 2f);
        Assert.Same(RootSpine.transform, CameraFollow.instance.currentTarget);
        Assert.True(Camera.main.orthographicSize > 8f);
    }

    // No tap: the stickman runs past the launcher and makes the bad jump.
    [Fact]
    public void NoTapMakesTheBadJump()
    {
        Start("LevelMode0", "tutorial=1");
        Assert.Contains("BADJUMP", Play("click Start", "wait 5"));
        Assert.Equal(LaunchPhase.launched, StickmanLauncher.instance.launchPhase);
        Assert.Equal(StickmanState.physicsed, StickmanStateMachine.instance.state);
    }

    // The roll turns the ragdoll, an inventory trick changes its pose, a hand grabs and sets off the wheel.
    [Fact]
    public void InTheAirRollTrickAndGrab()
    {
        Start("LevelMode0", "tutorial=1", "UnlockedTrick1=1");
        PlayerPrefs.SetString("InventoryTrick0", "Ball");
        Engine.Start("LevelMode0");
        string output = Jump(14, 4) + Play("wait 1.2", "click Slot0");
        Assert.Equal("Ball", StickmanLimbsController.slc.currentSpringState.name);
        float spin = RootSpine.angularVelocity;
        output += Play("key D down", "wait 0.3", "key D up");
        Assert.True(RootSpine.angularVelocity < spin);
        spin = RootSpine.angularVelocity;
        output += Play("hold RollLeft", "wait 0.3", "release RollLeft");
        Assert.True(RootSpine.angularVelocity > spin);
        Assert.Contains("GRAB", output + Play("wait 1"));
        Assert.False(UnityEngine.Object.FindObjectsOfType<GiantWheel>()[0].jointRb.isKinematic);
        Assert.Contains("UNGRAB", Play("click Ungrab"));
        Assert.Contains("sound: hit", Play("wait 3"));
    }

    // A grab outlasts a landing, and held too long breaks.
    [Fact]
    public void LongGrabBreaks()
    {
        Start("LevelMode0", "tutorial=1");
        Jump(14, 4);
        Play("wait 2");
        var grabs = StickmanLimbsController.slc.grabLimbs.Where(g => g.grabing).ToList();
        Assert.NotEmpty(grabs);
        Assert.All(grabs, g => Assert.True(g.grabConnection));
        Play("wait 10");
        Assert.Contains("text WorldCanvas/WorldText(Clone): UNGRAB!", Screen());
    }

    // The jump's pose springs, changed for a while as the bad jump does, take their saved break force and come back.
    [Fact]
    public void PoseSpringsChangeForAWhile()
    {
        Start("LevelMode0", "tutorial=1");
        Jump(14, 4);
        var slc = StickmanLimbsController.slc;
        slc.ModifySpringStateJoints((spring) => { spring.frequency = 0.5f; return spring; }, (spring) => { spring.frequency = 5f; return spring; }, 0.2f);
        var joint = slc.limbs[4].GetComponent<SpringJoint2D>();
        Assert.Equal(1000f, joint.breakForce);
        Assert.Equal(0.5f, joint.frequency);
        Play("wait 1.2");
        Assert.Same(joint, slc.limbs[4].GetComponents<SpringJoint2D>().Single());
        Assert.Equal(5f, joint.frequency);
    }

    // Pause, unpause, a restart with a new stickman and the ball back, and the menu.
    [Fact]
    public void PauseRestartAndMenu()
    {
        Start("LevelMode0", "tutorial=1");
        var ball = UnityEngine.Object.FindObjectsOfType<Ball>()[0];
        Vector3 ballStart = ball.transform.position;
        Play("click Start", "wait 1", "click Pause");
        Vector3 at = StickmanStateMachine.instance.transform.position;
        Play("wait 1");
        Assert.Equal(at, StickmanStateMachine.instance.transform.position);
        Play("click Unpause", "wait 1.8", "tap 14 4", "wait 2.5");
        Assert.NotEqual(ballStart, ball.transform.position);
        var old = StickmanStateMachine.instance;
        Play("click Restart");
        Assert.False(old);
        Assert.Equal(ballStart, ball.transform.position);
        Assert.Equal(GameState.beforeStart, GameManager.instance.gameState);
        Jump(14, 4);
        Play("click Restart", "wait 3");
        Assert.Equal(ballStart, ball.transform.position);
        string screen = Screen();
        Assert.Contains("button HUD/Controls/Start", screen);
        Assert.Contains("button HUD/Controls/Tricks", screen);
        Assert.Contains("button HUD/Controls/LevelPassVideo", screen);
        Assert.Contains("scene: menu", Play("click Menu"));
    }

    // The level-pass video passes the level.
    [Fact]
    public void LevelPassVideoPassesTheLevel()
    {
        Start("menu", "tutorial=1", "LevelModeLevel1=2");
        Play("click LevelMode", "click LevelModeMenu/Level0");
        Assert.Contains("ad: video rewardedVideo", Play("click LevelPassVideo"));
        Assert.Contains("text GameStateCanvas/Complete/Title: Level complete!", Screen());
        Assert.Equal(2, PlayerPrefs.GetInt("LevelModeLevel0"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelModeLevel1"));
        Engine.Start("LevelMode0");
        bool failed = false;
        UnityAdsManager.instance.ShowRewardedVideoWithCallback(delegate {}, () => failed = true);
        Assert.True(failed);
    }

    // An interstitial after a round, at most every 40 s.
    [Fact]
    public void InterstitialAfterRoundsAtMostEvery40Seconds()
    {
        Start("menu", "tutorial=1");
        Play("click LevelMode", "click LevelModeMenu/Level0");
        Assert.DoesNotContain("ad: interstitial", Jump(14, 4) + Play("wait 8"));
        UnityAdsManager.instance.lastAdvertTime = DateTime.UtcNow.AddSeconds(-41);
        Play("click Fail/Restart");
        string output = Jump(14, 4) + Play("wait 8");
        Assert.Contains("ad: interstitial", output);
        Assert.Contains("log: Interstitial closed", output);
    }

    // Coming to rest fails the level; the fail screen restarts it.
    [Fact]
    public void RestFailsTheLevel()
    {
        Start("LevelMode0", "tutorial=1");
        Jump(12, 2);
        Play("wait 8");
        Assert.Contains("text GameStateCanvas/Fail/Title: Level failed", Screen());
        Assert.Equal(0, PlayerPrefs.GetInt("LevelModeLevel0"));
        Assert.Contains("scene: LevelMode0", Play("click Fail/Restart"));
    }

    // A pass saves the level and unlocks the next, which Next loads; the last level has no Next.
    [Fact]
    public void PassUnlocksTheNextLevel()
    {
        Start("menu", "tutorial=1");
        Play("click LevelMode", "click LevelModeMenu/Level0", "click LevelPassVideo");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelModeLevel1"));
        Assert.Contains("scene: LevelMode1", Play("click Complete/Next"));
        Play("click LevelPassVideo");
        Assert.Equal(2, PlayerPrefs.GetInt("LevelModeLevel1"));
        Assert.DoesNotContain("Complete/Next", Screen());
        Assert.Equal(0, PlayerPrefs.GetInt("LevelModeLevel2"));
    }

    // The kill object fails at once; a bouncy platform wears out; the ball drops after the jump.
    [Fact]
    public void KillObjectBouncyAndBall()
    {
        Start("LevelMode0", "tutorial=1");
        var ball = UnityEngine.Object.FindObjectsOfType<Ball>()[0].GetComponent<Rigidbody2D>();
        var bouncy = UnityEngine.Object.FindObjectsOfType<LimitedBouncy>()[0];
        Jump(14, 4);
        Play("wait 0.5");
        Assert.True(ball.isKinematic);
        Play("wait 3");
        Assert.False(ball.isKinematic);
        for (int i = 0; i < 2; i++) Drop(bouncy.transform.position.x, 2f);
        Assert.False(bouncy.gameObject.activeSelf);
        Drop(UnityEngine.Object.FindObjectsOfType<KillObject>()[0].transform.position.x, 2f);
        Assert.Contains("text GameStateCanvas/Fail/Title: Level failed", Screen());
    }

    // A stickman-layer body dropped at (x, y), left to land.
    void Drop(float x, float y)
    {
        var rock = new GameObject("Rock");
        rock.layer = 8;
        rock.transform.position = new Vector3(x, y, 0);
        rock.AddComponent<BoxCollider2D>();
        rock.AddComponent<Rigidbody2D>();
        Play("wait 1");
    }
}
