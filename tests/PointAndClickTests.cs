/*
 * Runs mouse and keyboard commands in the Hall and checks the screen dumps for the title and
 * highlight of the object under the mouse, the player's walk and position, scripts that run,
 * highlight markers and scene changes. Hall enters the scene through StartButton, and each test
 * starts from there with the player at (0, 0, 6).
 */
using Xunit;

namespace Tests
{
    // Point and click in the Hall (rows 15-21) with mouse and keyboard
    public class PointAndClickTests
    {
        static readonly string[] Hall = Game.Enter("StartButton");

        [Fact]
        public void AClickOnAnObjectWalksToItsWaypointThenRunsItsInteractScript()
        {
            // The screens are, in order: 0 with the mouse on the Table, 1 on empty space at (640,
            // 700), 2 while walking, 3 after arriving, and 4 with the mouse on the Door.
            string output = Game.Run(Hall, "mouseon Table", "screen", "mouse 640 700", "screen", "clickon Table", "frames 20", "screen", "frames 120", "screen",
                "mouseon Door", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("text InteractTitle: \"Tisch\\nNehmen\"", screens[0]);
            Assert.Contains("Table (highlighted)", screens[0]);
            // the mouse on empty space: the title and the highlight go
            Assert.DoesNotContain("InteractTitle", screens[1]);
            Assert.DoesNotContain("(highlighted)", screens[1]);
            Assert.Contains(" walking", screens[2]);
            Assert.DoesNotContain("Auf dem Tisch liegt nichts mehr.", screens[2]);
            // WP_Table is at (-3.75, 0, 6); the player stops within 0.1 of it
            Assert.Contains("player 1 at (-3.66, 0, 6)\n", screens[3]);
            Assert.Contains("Auf dem Tisch liegt nichts mehr.", screens[3]);
            // the door shows a door's title
            Assert.Contains("text InteractTitle: \"Tür zum Keller\\nÖffnen\"", screens[4]);
        }

        [Fact]
        public void TheLookActionTurnsToTheLookAtPointAndRunsTheLookScript()
        {
            // A right click on an object looks at it: the look script's text shows, the interact
            // script's text does not, and the player stays where he started.
            string output = Game.Run(Hall, "mouseon Window", "rclick", "frames 3", "screen");
            string screen = Game.LastScreen(output);
            Assert.Contains("Draußen regnet es.", screen);
            Assert.DoesNotContain("Das Fenster klemmt.", screen);
            Assert.Contains("player 1 at (0, 0, 6)", screen);
            Assert.DoesNotContain("picture HighlightMarker", screen);
        }

        [Fact]
        public void AClickOnFreeGroundWalksThere()
        {
            string output = Game.Run(Hall, "click 900 150", "frames 10", "screen", "frames 220", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains(" walking", screens[0]);
            // A walking player's line goes on with " walking", so the "\n" right after the
            // position checks that the player has stopped.
            Assert.Contains("player 1 at (1.95, 0, 10.68)\n", screens[1]);
        }

        [Fact]
        public void ADoubleClickOnTheDoorTakesThePlayerIntoTheCellarAtItsWaypoint()
        {
            // Two clicks with no frames between them count as a double click on the door.
            string output = Game.Run(Hall, "clickon Door", "clickon Door", "frames 40", "screen");
            string screen = Game.LastScreen(output);
            Assert.Contains("scene: Cellar (row 25)", screen);
            Assert.Contains("player 1 at (0, 0, 6)", screen);
        }

        // InputManager's double-click timer runs down under InputManager_LH2: a second click after it is a single click
        [Fact]
        public void ASecondClickOnTheDoorAfterTheDoubleClickTimeOnlyWalks()
        {
            string output = Game.Run(Hall, "clickon Door", "frames 30", "clickon Door", "frames 30", "screen");
            string screen = Game.LastScreen(output);
            // The whole output is searched, not only the last screen, so no double click may show
            // at any point.
            Assert.DoesNotContain("DOUBLECLICK", output);
            Assert.Contains("scene: Hall (row 15)", screen);
            Assert.Contains(" walking", screen);
        }

        [Fact]
        public void HighlightMarksTheVisibleObjectsForItsTimeOnly()
        {
            // A right click on empty ground starts the highlight; the second screen, 60 frames
            // later, must have no markers left.
            string output = Game.Run(Hall, "rclick 640 650", "screen", "frames 60", "screen");
            string[] screens = Game.Screens(output);
            // Table, Painting, Window and Clock get the marker, the door its own, the hidden lamp none
            Assert.Equal(4, screens[0].Split("picture HighlightMarker(Clone)").Length - 1);
            Assert.Equal(1, screens[0].Split("picture DoorHighlightMarker(Clone)").Length - 1);
            Assert.DoesNotContain("Lamp", screens[0]);
            Assert.DoesNotContain("HighlightMarker", screens[1]);
        }

        [Fact]
        public void AClickOnAnObjectWithoutInteractScriptDoesNothing()
        {
            // After 30 frames the player is still at the start, so the click did not even start a
            // walk.
            string output = Game.Run(Hall, "clickon Painting", "frames 30", "screen");
            string screen = Game.LastScreen(output);
            Assert.Contains("state: Normal", screen);
            Assert.Contains("player 1 at (0, 0, 6)", screen);
            Assert.DoesNotContain("SubtitleText", screen);
        }
    }
}
