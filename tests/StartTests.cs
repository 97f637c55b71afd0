/*
 * xUnit tests that drive the game with scripted commands (frame counts, clicks on named objects, a
 * new player, screen dumps) and check its text output. Most checks read only the last screen dump,
 * so they describe the scene reached after every click. Two tests run the game in a temporary data
 * folder, either as a separate host process fed input files or with an altered screenplay.
 */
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
            // These two checks search the whole output, so they match the first screen dump, taken
            // before the click.
            Assert.Contains("scene: MainMenu", output);
            Assert.Contains("Willkommen im Hauptmenü.", output);
            // Only the final dump is checked for the Hall, so text from the menu screen cannot
            // satisfy these checks.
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
                // The first file has no trailing newline and the second has one, so both endings
                // are run through the host.
                File.WriteAllText(Path.Combine(data, "menu.txt"), "frames 60\nclickon StartButton");
                File.WriteAllText(Path.Combine(data, "hall.txt"), "frames 120\nscreen\n");
                using (Process host = Game.Host(data, Path.Combine(data, "menu.txt"), Path.Combine(data, "hall.txt")))
                {
                    // Closing standard input ends the host's console input once the files are
                    // played.
                    host.StandardInput.Close();
                    // Reading all output before waiting for exit keeps a full output pipe from
                    // stalling the child process.
                    string output = host.StandardOutput.ReadToEnd();
                    host.WaitForExit();
                    Assert.Contains("scene: Hall (row 15)", Game.LastScreen(output));
                }
            });
        }

        [Fact]
        public void TheLastSceneOfAScreenplayWithoutAnEndRowLoads()
        {
            // the End row a variable: the Gatehouse's rows run to the end of the table
            string output = Game.RunWith("screenplay.txt", new[] { "0\tEnd\t", "8\tEnd\t" },
                "frames 60", "clickon CourtyardButton", "frames 150", "clickon GardenButton", "frames 150", "clickon AwayButton", "frames 150", "screen");
            Assert.Contains("scene: Gatehouse (row 230)", Game.LastScreen(output));
            Assert.Contains("state: Normal", Game.LastScreen(output));
        }

        [Fact]
        public void ASceneHoldingTheActivePlayersOwnRowLoads()
        {
            // row 24 of the Hall: the active player (0) of a dynamic row; its copy in the scene goes and the player takes the row
            string output = Game.RunWith("screenplay.txt", new[] { "\n8\t\t\t\t\t\t\t\t0\t0\t0\t\t\t\t\t\n0\tCellar", "\n10\tHero\t\ttrue\t\t0\t\t\t0\t0\t3\t\t\t\t\t\n0\tCellar" },
                "frames 60", "clickon StartButton", "frames 120", "new Hero", "clickon Door", "clickon Door", "frames 150", "clickon Stairs", "clickon Stairs", "frames 150", "screen");
            Assert.Contains("scene: Hall (row 15)", Game.LastScreen(output));
            Assert.Contains("player 24 at", Game.LastScreen(output));
        }
    }
}
