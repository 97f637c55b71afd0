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
    }
}
