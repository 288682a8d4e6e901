/*
 * Checks the menu scene: which level buttons the saved Floor unlocks and greys, how a choice is
 * highlighted, the delay before scene 1 loads, and the quit dialog. Each test starts the host in a
 * fresh folder with its own prefs.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstOpenSeedsFloorOneUnlocksLevelOneOnlyAndLogsIn()
    {
        // Empty prefs make the menu save Floor as 1, leaving only level1Btn usable.
        string shown = Host.Start("", "show");
        Assert.Equal(1, PlayerPrefs.GetInt("Floor"));
        Assert.Contains("scale=1.20 interactable=true", Host.Line(shown, "level1Btn"));
        foreach (string level in new string[] { "10", "20", "30", "40" })
        {
            Assert.Contains("interactable=false", Host.Line(shown, "level" + level + "Btn"));
            Assert.Contains("color=135,135,135,100", Host.Line(shown, "imageButton" + level));
        }
        Assert.Contains(" hidden ", Host.Line(shown, "chooseMenu"));
        Assert.Contains(" hidden ", Host.Line(shown, "quitPanel"));
        // The login line is printed from another thread, so the test polls for up to 5000 ms.
        Assert.True(SpinWait.SpinUntil(() => Host.Printed().Contains("analytics login"), 5000));
    }

    [Fact]
    public void SavedThirtyUnlocksLevelsOneToThirtyAndGreysForty()
    {
        string shown = Host.Start("Floor=30", "show");
        foreach (string level in new string[] { "1", "10", "20", "30" })
        {
            Assert.Contains("interactable=true", Host.Line(shown, "level" + level + "Btn"));
        }
        Assert.Contains("color=255,255,255,255", Host.Line(shown, "imageButton30"));
        Assert.Contains("interactable=false", Host.Line(shown, "level40Btn"));
        Assert.Contains("color=135,135,135,100", Host.Line(shown, "imageButton40"));
    }

    [Fact]
    public void ChoosingALevelSelectsAndHighlightsItButNotALockedOne()
    {
        // With Floor=20, level30Btn is locked: clicking it prints a refusal and keeps levelSelect
        // at 20.
        string printed = Host.Start("Floor=20", "click startButton\nclick level20Btn\nclick level30Btn\nshow");
        Assert.Contains("sound startBtnSound", printed);
        Assert.Contains("sound selectLevelSound", printed);
        Assert.Contains("level30Btn can't be pressed", printed);
        Assert.False(GameObject.Find("startBtnAnim").GetComponent<Animator>().enabled);
        Assert.Contains(" shown ", Host.Line(printed, "chooseMenu"));
        Assert.Equal(20, Menu.levelSelect);
        // The chosen button is scaled to 1.20 and its image to 1.70; the others fall to 1.00 and
        // 1.50.
        Assert.Contains("scale=1.20", Host.Line(printed, "level20Btn"));
        Assert.Contains("scale=1.70", Host.Line(printed, "imageButton20"));
        Assert.Contains("scale=1.00", Host.Line(printed, "level1Btn"));
        Assert.Contains("scale=1.50", Host.Line(printed, "imageButton1"));
    }

    [Fact]
    public void StartingTheGameLoadsSceneOneAfterTheStartSound()
    {
        // startButton and playButton each play startBtnSound. Scene 1 has not loaded by 0.7
        // seconds but has by 0.9.
        string printed = Host.Start("First=1", "click startButton\nclick playButton\nwait 0.7");
        Assert.Equal(2, printed.Split('\n').Count(l => l == "sound startBtnSound"));
        Assert.DoesNotContain("scene 1", printed);
        Assert.Contains("scene 1", Host.Do("wait 0.2"));
    }

    [Fact]
    public void EscapeOrQuitButtonAsksAndYesQuits()
    {
        // Three `show` commands run, but after yes quits only two quitPanel lines are expected:
        // shown after escape, hidden after no.
        string[] printed = Host.Start("", "key escape 0.1\nshow\nclick noButton\nshow\nclick quitButton\nclick yesButton\nshow").Split('\n');
        string[] panel = printed.Where(l => l.StartsWith("quitPanel ")).ToArray();
        Assert.Contains("quit", printed);
        Assert.Equal(2, panel.Length);
        Assert.Contains(" shown ", panel[0]);
        Assert.Contains(" hidden ", panel[1]);
    }
}
