using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheMenuButtonEntersTheFirstGameScene()
        {
            string output = Game.Run("frames 60", "screen", "clickon StartButton", "frames 120", "screen");
            Assert.Contains("scene: MainMenu", output);
            Assert.Contains("Willkommen im Hauptmenü.", output);
            string screen = Game.LastScreen(output);
            Assert.Contains("scene: Hall (row 15)", screen);
            Assert.Contains("state: Normal", screen);
            Assert.Contains("Du stehst in der Halle.", screen);
            Assert.Contains("Table at", screen);
        }

        [Fact]
        public void TheHostPlaysEachInputFileInTurn()
        {
            Game.InFolder(data =>
            {
                Directory.CreateDirectory(data);
                File.WriteAllText(Path.Combine(data, "menu.txt"), "frames 60\nclickon StartButton");
                File.WriteAllText(Path.Combine(data, "hall.txt"), "frames 120\nscreen\n");
                ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = AppContext.BaseDirectory };
                foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--data", data, Path.Combine(data, "menu.txt"), Path.Combine(data, "hall.txt") })
                    start.ArgumentList.Add(arg);
                using (Process host = Process.Start(start))
                {
                    string output = host.StandardOutput.ReadToEnd();
                    host.WaitForExit();
                    Assert.Contains("scene: Hall (row 15)", Game.LastScreen(output));
                }
            });
        }
    }
}
