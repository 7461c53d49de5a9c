// Test helper: a fresh game from the player, on empty PlayerPrefs, driven by the player's commands.
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play {
    public readonly Session Session;
    public readonly List<string> Start;

    public Play() {
        string prefs = Path.Combine(Path.GetTempPath(), "drift-test-" + Guid.NewGuid().ToString("N") + ".txt");
        Session = Session.Start(prefs);
        Start = Session.StartLines;
    }

    // Runs the commands in order and returns every line they printed.
    public List<string> Do(params string[] commands) {
        List<string> lines = new List<string>();
        foreach (string command in commands)
            lines.AddRange(Session.Do(command));
        return lines;
    }

    // The last text that a line "PATH: text" printed for a path ending in pathEnd, or null.
    public static string Text(List<string> lines, string pathEnd) {
        string found = null;
        foreach (string line in lines) {
            int colon = line.IndexOf(": ");
            if (colon > 0 && line.Substring(0, colon).EndsWith(pathEnd))
                found = line.Substring(colon + 2);
        }
        return found;
    }
}
