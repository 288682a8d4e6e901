using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example host from commands and reads what it prints.
/// </summary>
static class Host
{
    /// <summary>
    /// From the menu to floor 1 in play, past the tutorial and the start countdown.
    /// </summary>
    public const string Begin = "click startButton\nclick playButton\nwait 4";
    /// <summary>
    /// Four lives lost in play, and the game-over panel shown.
    /// </summary>
    public const string LoseAllLives = "\nenter Hole\nwait 4\nenter Hole\nwait 4\nenter Hole\nwait 4\nenter Hole\nwait 3";
    /// <summary>
    /// From the menu to the game-over panel.
    /// </summary>
    public const string GameOver = Begin + LoseAllLives;

    static StringWriter output;
    // The Firebase stand-in prints from another thread, so what is printed is read under this lock.
    static TextWriter writer;

    /// <summary>
    /// Starts the host in a fresh folder whose prefs file holds prefs (null: keep the last
    /// folder and its prefs) and plays the commands; returns what was printed.
    /// </summary>
    public static string Start(string prefs, string commands, string platform = "windows")
    {
        if (prefs != null)
        {
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            File.WriteAllText("playerprefs.txt", prefs);
        }
        output = new StringWriter();
        writer = TextWriter.Synchronized(output);
        Console.SetOut(writer);
        Program.Run(new string[] { platform }, new StringReader(commands));
        return Printed();
    }

    /// <summary>
    /// Plays more commands in the running game; returns what they printed.
    /// </summary>
    public static string Do(string commands)
    {
        int from = Printed().Length;
        foreach (string line in commands.Split('\n'))
        {
            Program.Play(line);
        }
        return Printed().Substring(from);
    }

    public static string Printed()
    {
        lock (writer)
        {
            return output.ToString();
        }
    }

    /// <summary>
    /// The last line that `show` printed for the object in the text, or null.
    /// </summary>
    public static string Line(string text, string name)
    {
        return text.Split('\n').LastOrDefault(l => l.StartsWith(name + " "));
    }

    /// <summary>
    /// Runs `show` and gives the object's line.
    /// </summary>
    public static string Show(string name)
    {
        return Line(Do("show"), name);
    }

    /// <summary>
    /// A number that `show` printed after key, e.g. "rotz=", or "pos=" with its index 0, 1 or 2.
    /// </summary>
    public static float Value(string line, string key, int index = 0)
    {
        string value = line.Substring(line.IndexOf(" " + key) + key.Length + 1).Split(' ')[0];
        return float.Parse(value.Split(',')[index], CultureInfo.InvariantCulture);
    }

    public static int LivesShown(string text)
    {
        return new string[] { "life1", "life2", "life3" }.Count(l => Line(text, l).Contains(" shown "));
    }
}
