using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // Runs the host as a player would: a fresh data folder, input lines on standard input, the printout back.
    public static class Game
    {
        // the input lines are strings or lists of them
        public static string Run(params object[] lines)
        {
            string output = "";
            InFolder(data => output = RunIn(data, lines));
            return output;
        }

        // a fresh data folder for a test, deleted after it
        public static void InFolder(Action<string> test)
        {
            // A new GUID per call gives each test its own folder, so tests running side by side
            // never share saved data.
            string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            // The folder may never be created by the test, hence the Exists check.
            try { test(data); }
            finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
        }

        // runs with a file of the sample (Resources/Screenplays) changed (pairs of part and replacement), put where the
        // game reads downloaded ones: the data folder's Documents/ExternResources
        public static string RunWith(string file, string[] parts, params object[] lines)
        {
            string output = "";
            InFolder(data =>
            {
                string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Screenplays", file));
                for (int i = 0; i < parts.Length; i += 2)
                {
                    // A part that is no longer in the sample fails here instead of silently
                    // running the unchanged file. Replace changes every occurrence, and later
                    // pairs see earlier replacements. An odd number of parts throws on parts[i +
                    // 1].
                    Assert.Contains(parts[i], text);
                    text = text.Replace(parts[i], parts[i + 1]);
                }
                Directory.CreateDirectory(Path.Combine(data, "Documents", "ExternResources"));
                File.WriteAllText(Path.Combine(data, "Documents", "ExternResources", file), text);
                output = RunIn(data, lines);
            });
            return output;
        }

        // runs in the given data folder, which stays for the next run; no run may print an exception
        public static string RunIn(string data, params object[] lines)
        {
            using (Process host = Host(data))
            {
                // A string is not an IEnumerable<string>, so it goes through the cast, while
                // arrays such as Office are flattened. Any other element type throws
                // InvalidCastException. The closing quit ends the host's session.
                host.StandardInput.Write(string.Join("\n", lines.SelectMany(l => l as IEnumerable<string> ?? new[] { (string)l })) + "\nquit\n");
                // All input is written before any output is read, so the host sees the end of its
                // input after quit.
                host.StandardInput.Close();
                // Reading to the end before WaitForExit keeps a full output pipe from blocking the
                // host while the test waits on it.
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                // This matches "Exception" anywhere in the printout, game text included.
                Assert.DoesNotContain("Exception", output);
                return output;
            }
        }

        // starts the host on a data folder, with the input files named after it (else it reads its standard input)
        public static Process Host(string data, params string[] files)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                StandardInputEncoding = new System.Text.UTF8Encoding(false),
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory
            };
            // The input files follow the data folder; with none, the host reads standard input.
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--data", data }.Concat(files))
                start.ArgumentList.Add(arg);
            return Process.Start(start);
        }

        // from the main menu into a room: its button, then the frames its entry takes
        public static string[] Enter(string button, int frames = 150)
        {
            // Enter("OfficeButton", 200) gives "frames 60", "clickon OfficeButton", "frames 200".
            return new[] { "frames 60", "clickon " + button, "frames " + frames };
        }

        // each `screen` printout of a run (0 is the first), up to the next input line
        public static string[] Screens(string output)
        {
            // Dropping "\r" lets the "\n> " prompt match on any line ending. Skip(1) drops the
            // text before the first marker. Each piece keeps the newline before its prompt.
            return output.Replace("\r", "").Split("=== screen").Skip(1).Select(s =>
            {
                int end = s.IndexOf("\n> ", StringComparison.Ordinal);
                return end < 0 ? s : s.Substring(0, end + 1);
            }).ToArray();
        }

        // the last `screen` printout of a run
        public static string LastScreen(string output)
        {
            // Throws when the run printed no screen.
            return Screens(output)[^1];
        }

        // the screen point of an object in a screen: its object line (after the character lines), highlighted or not
        public static float[] Point(string screen, string name)
        {
            // The highlighted label is used if the name is highlighted anywhere on the screen.
            string label = " " + name + (screen.Contains(" " + name + " (highlighted) at (") ? " (highlighted)" : "") + " at (";
            // The search starts at the first object line, so a character line of the same name is
            // not matched. The screen must hold that object line.
            int at = screen.IndexOf(label, screen.IndexOf("\nobject ", StringComparison.Ordinal), StringComparison.Ordinal) + label.Length;
            string[] xy = screen.Substring(at, screen.IndexOf(')', at) - at).Split(", ");
            // The invariant culture reads "742.4" with a dot whatever the machine's culture.
            return new[] { float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture) };
        }
    }
}
