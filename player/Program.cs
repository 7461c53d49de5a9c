// The start: plays the game from typed commands, one a line, and prints what the screen shows.
// PLAYERPREFS_FILE, when set, names the file that keeps PlayerPrefs (else the default one).
using System;

public static class Program {
    public static void Main() {
        Session session = Session.Start(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"));
        Print(session.StartLines);
        string line;
        while ((line = Console.ReadLine()) != null) {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            System.Collections.Generic.List<string> lines = session.Do(line);
            Print(lines);
            if (lines.Contains("app: quit"))
                return;
        }
    }

    static void Print(System.Collections.Generic.List<string> lines) {
        foreach (string line in lines)
            Console.WriteLine(line);
    }
}
