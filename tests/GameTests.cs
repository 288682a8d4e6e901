/*
 * Drives the game scene through the command-driven host and checks what `show` prints and what the
 * engine holds. It covers the start on a chosen floor, tilting the bar, the countdown, lost lives,
 * ad retries, climbing floors, pausing and moving obstacles. Each test begins with Host.Start.
 * Later Host.Do calls return only what their own commands printed, so checks on them see only the
 * newest `show`.
 */
using System;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void ARunStartsOnTheChosenFloorWithThreeLivesAndCountsDown()
    {
        // With Floor=40 saved, level40Btn can be chosen, so the run starts on floor 40 and posts
        // 40 as the score.
        string printed = Host.Start("Floor=40\nFirst=1", "click startButton\nclick level40Btn\nclick playButton\nwait 1\nshow");
        Assert.Contains("analytics post_score score 40", printed);
        Assert.Contains("text=\"FLOOR  40\"", Host.Line(printed, "floorNumbText"));
        Assert.Equal(3, Host.LivesShown(printed));
        Assert.Contains("pos=0.00,0.50,0.00", Host.Line(printed, "Ball(Clone)"));
        float x = Host.Value(Host.Line(printed, "pianoLivelli40_49"), "pos=");
        Assert.InRange(x, 0.5f, 19.5f);
        // The animator is off at 2.1 seconds after play and on at 2.5. The count stays empty until
        // 4.0 seconds, when it first reads 49.
        Animator go = GameObject.Find("animgo").GetComponent<Animator>();
        Host.Do("wait 1.1");
        Assert.False(go.enabled);
        Assert.Contains("text=\"\"", Host.Line(Host.Do("wait 0.4\nshow"), "count"));
        Assert.True(go.enabled);
        Assert.Contains("text=\"\"", Host.Line(Host.Do("wait 1.1\nshow"), "count"));
        Assert.Contains("text=\"49\"", Host.Line(Host.Do("wait 0.4\nshow"), "count"));
        Assert.Contains("pos=0.00,0.00,-5.25", Host.Show("pianoLivelli40_49"));
        Assert.Contains("pos=0.00,1.00,-5.25", Host.Show("sfondoLivello40"));
    }

    [Fact]
    public void KeysOnWindowsAndTouchOnAndroidTiltTheBarAboutItsFarEnd()
    {
        string a = Host.Start("First=1", Host.Begin + "\nkey a 0.5\nshow");
        // Holding a gives a negative rotz while dxBar stays at height 0 and sxBar rises, so the
        // bar turns about its dxBar end; q mirrors this about sxBar, and z and x each reset the
        // tilt.
        Assert.True(Host.Value(Host.Line(a, "Barra"), "rotz=") < 0);
        Assert.Equal(0, Host.Value(Host.Line(a, "Barra"), "pos="));
        Assert.Equal(0, Host.Value(Host.Line(a, "dxBar"), "pos=", 1));
        Assert.True(Host.Value(Host.Line(a, "sxBar"), "pos=", 1) > 0);
        Assert.Equal(0, Host.Value(Host.Line(Host.Do("key z 0.5\nshow"), "Barra"), "rotz="));
        string q = Host.Do("key q 0.5\nshow");
        Assert.True(Host.Value(Host.Line(q, "Barra"), "rotz=") > 0);
        Assert.Equal(0, Host.Value(Host.Line(q, "sxBar"), "pos=", 1));
        Assert.Equal(0, Host.Value(Host.Line(Host.Do("key x 0.5\nshow"), "Barra"), "rotz="));

        // One 0.02-second physics step pulls a ball moved to z 2 back to z 0.
        GameObject ball = GameObject.Find("Ball(Clone)");
        ball.transform.position = new Vector3(0.3f, 0.5f, 2);
        Engine.Step(0.02f);
        Assert.Equal(0, ball.transform.position.z);

        // On android, touches at x 100 and x 1500 act like a and q; the same touch with 10 flipped
        // to -10 resets the tilt.
        string left = Host.Start("First=1", Host.Begin + "\ntouch 100 500 0 10 0.5\nshow", "android");
        Assert.True(Host.Value(Host.Line(left, "Barra"), "rotz=") < 0);
        Assert.Equal(0, Host.Value(Host.Line(left, "dxBar"), "pos=", 1));
        Assert.Equal(0, Host.Value(Host.Line(Host.Do("touch 100 500 0 -10 0.5\nshow"), "Barra"), "rotz="));
        string right = Host.Do("touch 1500 500 0 10 0.5\nshow");
        Assert.True(Host.Value(Host.Line(right, "Barra"), "rotz=") > 0);
        Assert.Equal(0, Host.Value(Host.Line(right, "sxBar"), "pos=", 1));
        Assert.Equal(0, Host.Value(Host.Line(Host.Do("touch 1500 500 0 -10 0.5\nshow"), "Barra"), "rotz="));
    }

    [Fact]
    public void TheCountdownShowsFiftySecondsAndCostsALifeAtZero()
    {
        Assert.Contains("text=\"48\"", Host.Line(Host.Start("First=1", Host.Begin + "\nwait 1\nshow"), "count"));
        // At 5 seconds the count reads 48, so reaching 0 takes 48 more. The life is lost, and the
        // icons drop to two, only within the following 1.5 seconds.
        string printed = Host.Do("wait 48\nshow");
        Assert.Contains("text=\"0\"", Host.Line(printed, "count"));
        Assert.DoesNotContain("sound lostLife", printed);
        printed = Host.Do("wait 1.5\nshow");
        Assert.Contains("sound lostLife", printed);
        Assert.Equal(2, Host.LivesShown(printed));
    }

    [Fact]
    public void EnteringTheEndCostsALifeAndBringsANewBallAfterHalfASecond()
    {
        // Entering End costs a life. At 0.4 seconds no ball exists; at 0.6 a new one is in place
        // and the count is back to 50.
        string printed = Host.Start("First=1", Host.Begin + "\nwait 5\nenter End\nwait 0.4\nshow");
        Assert.Contains("sound lostLife", printed);
        Assert.Null(Host.Line(printed, "Ball(Clone)"));
        printed = Host.Do("wait 0.2\nshow");
        Assert.NotNull(Host.Line(printed, "Ball(Clone)"));
        Assert.Contains("text=\"50\"", Host.Line(printed, "count"));
        Assert.Equal(2, Host.LivesShown(printed));
    }

    [Fact]
    public void AWatchedAdGivesThreeLivesAndANewBall()
    {
        // A retry restarts time, refills three lives, spawns a ball and lowers the ad counter from
        // [ 2 ] to [ 1 ].
        string printed = Host.Start("First=1", Host.GameOver + "\nclick riprovaButton\nshow");
        Assert.Contains("scene 1 timeScale 1", printed);
        Assert.Contains(" hidden ", Host.Line(printed, "pannelloGameover"));
        Assert.Equal(3, Host.LivesShown(printed));
        Assert.NotNull(Host.Line(printed, "Ball(Clone)"));
        Assert.Contains("text=\"[ 1 ]\"", Host.Line(printed, "contatoreADSText"));
    }

    [Fact]
    public void AnExitClimbsAFloorAfterTwoSecondsAndEasesThePlane()
    {
        // The floor still reads 1 at 1.9 seconds after the exit and 2 at 2.1; five seconds later,
        // the plane for floors 1 to 9 has moved to y -6.
        string printed = Host.Start("First=1", Host.Begin + "\nenter Next\nwait 1.9\nshow");
        Assert.Contains("sound nextLevel", printed);
        Assert.Contains("text=\"FLOOR  1\"", Host.Line(printed, "floorNumbText"));
        printed = Host.Do("wait 0.2\nshow");
        Assert.Contains("text=\"FLOOR  2\"", Host.Line(printed, "floorNumbText"));
        Assert.NotNull(Host.Line(printed, "Ball(Clone)"));
        Assert.Contains("pos=0.00,-6.00,-5.25", Host.Line(Host.Do("wait 5\nshow"), "pianoLivelli1_9"));
    }

    [Fact]
    public void AnExitOnFloorFiftyShowsTheFinalPanel()
    {
        // Ten exits, five seconds apart, climb from 40 to 50. On 50 the final panel appears only
        // after one more exit, and the floor stays 50.
        string climb = string.Concat(System.Linq.Enumerable.Repeat("\nenter Next\nwait 5", 10));
        string printed = Host.Start("Floor=40\nFirst=1", "click startButton\nclick level40Btn\nclick playButton\nwait 4" + climb + "\nshow");
        Assert.Contains("text=\"FLOOR  50\"", Host.Line(printed, "floorNumbText"));
        Assert.Contains(" hidden ", Host.Line(printed, "pannelloSfondoFinale"));
        printed = Host.Do("enter Next\nwait 3\nshow");
        Assert.Contains(" shown ", Host.Line(printed, "pannelloSfondoFinale"));
        Assert.Contains("text=\"FLOOR  50\"", Host.Line(printed, "floorNumbText"));
    }

    [Fact]
    public void EscapeOrLosingFocusPausesAndContinueOrFocusResumes()
    {
        string printed = Host.Start("First=1", Host.Begin + "\nkey escape 0.1\nshow");
        Assert.Contains("scene 1 timeScale 0", printed);
        Assert.Contains(" shown ", Host.Line(printed, "pannelloPausa"));
        printed = Host.Do("click continueButton\nshow");
        Assert.Contains("scene 1 timeScale 1", printed);
        Assert.Contains(" hidden ", Host.Line(printed, "pannelloPausa"));
        printed = Host.Do("focus off\nshow");
        Assert.Contains("scene 1 timeScale 0", printed);
        Assert.Contains(" shown ", Host.Line(printed, "pannelloPausa"));
        Assert.Contains(" hidden ", Host.Line(Host.Do("focus on\nshow"), "pannelloPausa"));
    }

    [Fact]
    public void MenuFromPauseLoadsSceneZeroWithTimeRunningAndNoAds()
    {
        // The sound and scene 0 come from the same click; time runs again and the static ad
        // counter is 0.
        string printed = Host.Start("First=1", Host.Begin + "\nkey escape 0.1\nclick pauseMenuButton\nshow");
        Assert.Contains("sound noticeSound\nscene 0\n", printed);
        Assert.Contains("scene 0 timeScale 1", printed);
        Assert.Equal(0, Controller.contatoreADS);
    }

    [Fact]
    public void ObstaclesMoveWithTime()
    {
        Host.Start("First=1", Host.Begin);
        // Time 2 gives Horizzontal a phase of 0.75*2=1.5, a ping-pong value of 0.5 and an x of
        // -1.1+1.1=0.0, compared to three decimals.
        Assert.Equal(-1.1f + 2.2f * PingPong(Time.time * 0.75f), GameObject.Find("Horizzontal").transform.localPosition.x, 3);
        Assert.Equal(-1.1f + 2.2f * PingPong(Time.time * 0.2f), GameObject.Find("HorizzontalSlow").transform.localPosition.x, 3);
        Assert.Equal(1.8f - 1.8f * PingPong(Time.time * 0.75f), GameObject.Find("Vertical").transform.localPosition.y, 3);
    }

    /// <summary>
    /// For t ≥ 0 this is a triangle wave of period 2 between 0 and 1: t 1.4 gives 0.6 and t 2.5
    /// gives 0.5.
    /// </summary>
    static float PingPong(float t)
    {
        float phase = t % 2;
        return phase <= 1 ? phase : 2 - phase;
    }
}
