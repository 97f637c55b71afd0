using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace Tests
{
    // Runs the host as a player would: a fresh data folder, input lines on standard input, the printout back.
    public static class Game
    {
        public static string Run(params string[] lines)
        {
            string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            try { return RunIn(data, lines); }
            finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
        }

        // runs in the given data folder, which stays for the next run
        public static string RunIn(string data, params string[] lines)
        {
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + data + "\"")
            {
                RedirectStandardInput = true,
                StandardInputEncoding = new System.Text.UTF8Encoding(false),
                RedirectStandardOutput = true,
                UseShellExecute = false,
                WorkingDirectory = AppContext.BaseDirectory
            };
            using (Process host = Process.Start(start))
            {
                host.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output;
            }
        }

        // the last `screen` printout of a run
        public static string LastScreen(string output)
        {
            int at = output.LastIndexOf("=== screen", StringComparison.Ordinal);
            return at < 0 ? "" : output.Substring(at);
        }

        // the screen point of an object in a screen: its object line (after the character lines), highlighted or not
        public static float[] Point(string screen, string name)
        {
            string label = " " + name + (screen.Contains(" " + name + " (highlighted) at (") ? " (highlighted)" : "") + " at (";
            int at = screen.IndexOf(label, screen.IndexOf("\nobject ", StringComparison.Ordinal), StringComparison.Ordinal) + label.Length;
            string[] xy = screen.Substring(at, screen.IndexOf(')', at) - at).Split(", ");
            return new[] { float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture) };
        }
    }
}
