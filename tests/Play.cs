using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does and types lines into it.</summary>
public static class Play
{
    /// <summary>Opens the menu with these prefs saved, then types the lines.</summary>
    public static string Menu(string prefs, params string[] lines)
    {
        PlayerPrefs.DeleteAll();
        foreach (var pair in prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var kv = pair.Split('=');
            if (int.TryParse(kv[1], out int n)) PlayerPrefs.SetInt(kv[0], n); else PlayerPrefs.SetString(kv[0], kv[1]);
        }
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        return Type(() => Game.Start(), lines);
    }

    /// <summary>From the menu into the race of that level on the saved bike, notice closed.</summary>
    public static string Race(int level, string prefs = "", params string[] lines) =>
        Menu(prefs, "tap btnPlay", "tap " + level, "tap PlayButton", "tap btnContinue", "tap btnContinue") + Type(null, lines);

    public static string Type(Action first, params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            first?.Invoke();
            foreach (var line in lines) Game.Do(line);
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static bool On(string name) => Game.Find(name).activeInHierarchy;
}
