/*
 * Groups game rules by topic: lives, floor saving, ad retries, pause refusal and the tutorial, and
 * the tilt limit. Each test starts from saved prefs and plays commands through the host, reading
 * `show` lines and static engine state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LivesRules
{
    [Fact]
    public void ThreeLossesRespawnWithOneIconFewerAndTheFourthEndsTheGame()
    {
        Host.Start("First=1", Host.Begin);
        // Each of the first three losses leaves one icon fewer (2, 1, 0), and a ball is back
        // within four seconds.
        for (int lives = 2; lives >= 0; lives--)
        {
            string printed = Host.Do("enter Hole\nwait 4\nshow");
            Assert.Equal(lives, Host.LivesShown(printed));
            Assert.NotNull(Host.Line(printed, "Ball(Clone)"));
        }
        // After the fourth loss the GameOver text and animation appear at once. The panel is still
        // hidden at 1 second and shown by 2.2, with time stopped.
        string over = Host.Do("enter Hole\nwait 1\nshow");
        Assert.Contains("text=\"GameOver\"", Host.Line(over, "gameoverTxt"));
        Assert.True(GameObject.Find("gameoverLife").GetComponent<Animator>().enabled);
        Assert.Null(Host.Line(over, "Ball(Clone)"));
        Assert.Contains(" hidden ", Host.Line(over, "pannelloGameover"));
        over = Host.Do("wait 1.2\nshow");
        Assert.Contains("scene 1 timeScale 0", over);
        Assert.Contains(" shown ", Host.Line(over, "pannelloGameover"));
    }

    [Fact]
    public void TriggersAreIgnoredWhileTheGameIsStopped()
    {
        // Hole and Next entered two seconds after play, before the game runs, leave lives and
        // floor unchanged.
        string printed = Host.Start("First=1", "click startButton\nclick playButton\nwait 2\nenter Hole\nenter Next\nwait 3\nshow");
        Assert.DoesNotContain("sound lostLife", printed);
        Assert.DoesNotContain("sound nextLevel", printed);
        Assert.Equal(3, Host.LivesShown(printed));
        Assert.Contains("text=\"FLOOR  1\"", Host.Line(printed, "floorNumbText"));
    }
}

public class FloorRules
{
    [Fact]
    public void FloorIsSavedAtTenTwentyThirtyAndFortyOnly()
    {
        Host.Start("First=1", Host.Begin);
        List<int> saved = new List<int>();
        for (int floor = 2; floor <= 49; floor++)
        {
            Host.Do("enter Next\nwait 5");
            saved.Add(PlayerPrefs.GetInt("Floor"));
        }
        // Only floors that are multiples of ten raise the save. For example, floor 9 keeps 1 and
        // floor 37 saves 30; Range(2, 48) covers floors 2 to 49.
        Assert.Equal(Enumerable.Range(2, 48).Select(floor => floor < 10 ? 1 : floor / 10 * 10), saved);
        Assert.Contains("text=\"FLOOR  49\"", Host.Show("floorNumbText"));
    }
}

public class AdRules
{
    [Fact]
    public void TwoWatchedAdsLeaveNoChanceAndTheRetryButtonCannotBePressed()
    {
        // After two retries the third game over shows [ 0 ], and riprovaButton refuses the click.
        string printed = Host.Start("First=1", Host.GameOver + "\nclick riprovaButton\nwait 4" + Host.LoseAllLives + "\nclick riprovaButton\nwait 4" + Host.LoseAllLives + "\nshow");
        Assert.Contains("text=\"[ 0 ]\"", Host.Line(printed, "contatoreADSText"));
        Assert.Contains("interactable=false", Host.Line(printed, "riprovaButton"));
        Assert.Contains("riprovaButton can't be pressed", Host.Do("click riprovaButton"));
    }

    [Fact]
    public void ASkippedOrFailedAdKeepsTheGameOverPanel()
    {
        // A skipped or failed ad leaves time stopped, the counter at [ 2 ] and no ball.
        foreach (string result in new string[] { "skipped", "failed" })
        {
            string printed = Host.Start("First=1", Host.GameOver + "\nad " + result + "\nclick riprovaButton\nwait 1\nshow");
            Assert.Contains("scene 1 timeScale 0", printed);
            Assert.Contains(" shown ", Host.Line(printed, "pannelloGameover"));
            Assert.Contains("text=\"[ 2 ]\"", Host.Line(printed, "contatoreADSText"));
            Assert.Null(Host.Line(printed, "Ball(Clone)"));
        }
    }

    [Fact]
    public void NoAdReadyChangesNothing()
    {
        string printed = Host.Start("First=1", Host.GameOver + "\nad none\nclick riprovaButton\nshow");
        Assert.Contains("scene 1 timeScale 0", printed);
        Assert.Contains(" shown ", Host.Line(printed, "pannelloGameover"));
        Assert.Contains("text=\"[ 2 ]\"", Host.Line(printed, "contatoreADSText"));
        Assert.Null(Host.Line(printed, "Ball(Clone)"));
    }
}

public class PauseRules
{
    [Fact]
    public void PauseIsRefusedWhileGameOverIsShowing()
    {
        // Escape and losing focus are both ignored while game over shows; regaining focus does not
        // restart time.
        string printed = Host.Start("First=1", Host.GameOver + "\nkey escape 0.1\nfocus off\nshow");
        Assert.Contains(" hidden ", Host.Line(printed, "pannelloPausa"));
        Assert.Contains("scene 1 timeScale 0", Host.Do("focus on\nshow"));
    }

    [Fact]
    public void TheTutorialShowsAndStopsTimeOnTheFirstStartOnly()
    {
        // Empty prefs show the tutorial between 1.2 and 1.4 seconds after play. Focus changes
        // cannot restart time; only okButton does.
        string printed = Host.Start("", "click startButton\nclick playButton\nwait 1.2\nshow");
        Assert.Contains(" hidden ", Host.Line(printed, "tutorial1"));
        printed = Host.Do("wait 0.2\nshow");
        Assert.Contains("scene 1 timeScale 0", printed);
        Assert.Contains(" shown ", Host.Line(printed, "tutorial1"));
        Assert.Contains("scene 1 timeScale 0", Host.Do("focus off\nfocus on\nshow"));
        printed = Host.Do("click okButton\nshow");
        Assert.Contains("scene 1 timeScale 1", printed);
        Assert.Contains(" hidden ", Host.Line(printed, "tutorial1"));

        // Null prefs keep the folder and the prefs the first run saved, so no tutorial appears the
        // second time.
        printed = Host.Start(null, "click startButton\nclick playButton\nwait 4\nshow");
        Assert.Contains(" hidden ", Host.Line(printed, "tutorial1"));
        Assert.Contains("scene 1 timeScale 1", printed);
    }
}

public class TiltRules
{
    [Fact]
    public void TheTiltStopsAtAQuarterAndAboveHeightTwoPointTwoTheBarTurnsAboutItsCentre()
    {
        // Three seconds of a cap rotz near -0.25. After q reaches +0.25 with centerBar above 2.2,
        // further tilting leaves centerBar's height unchanged.
        float tilt = Host.Value(Host.Line(Host.Start("First=1", Host.Begin + "\nkey a 3\nshow"), "Barra"), "rotz=");
        Assert.InRange(tilt, -0.26f, -0.25f);
        string printed = Host.Do("key q 5\nshow");
        Assert.InRange(Host.Value(Host.Line(printed, "Barra"), "rotz="), 0.25f, 0.26f);
        float height = Host.Value(Host.Line(printed, "centerBar"), "pos=", 1);
        Assert.True(height > 2.2f);
        printed = Host.Do("key a 0.5\nshow");
        Assert.InRange(Host.Value(Host.Line(printed, "Barra"), "rotz="), 0.1f, 0.2f);
        Assert.Equal(height, Host.Value(Host.Line(printed, "centerBar"), "pos=", 1));
        printed = Host.Do("key q 0.5\nshow");
        Assert.InRange(Host.Value(Host.Line(printed, "Barra"), "rotz="), 0.24f, 0.26f);
        Assert.Equal(height, Host.Value(Host.Line(printed, "centerBar"), "pos=", 1));
    }
}
