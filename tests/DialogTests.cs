/*
 * Drives dialogs, menus, the pause and menu buttons through the host and reads each `screen`
 * snapshot of the printout. Most runs start from the Library prefix; options are chosen with the
 * direction keys and Return or with the mouse. Frame counts decide whether an answer or the
 * dialog's timer comes first. One test builds an old-style menu from new/add/set lines inside the
 * Library. The last builds a bare MenuSystem without entering a room.
 */
using Xunit;

namespace Tests
{
    // Dialogs and menus: the Library's librarian (rows 91, 93-96), the student's timed question (rows 92,
    // 100-101), the old DialogMenu where a scene holds it (rows 106-108), the in-game menu, the pause and the menu buttons.
    public class DialogTests
    {
        /// <summary>
        /// 60 frames in the main menu, a click on the Library button and 150 frames of entry. Tests
        /// only read the array, and every run gets a fresh host and data folder.
        /// </summary>
        static readonly string[] Library = Game.Enter("LibraryButton");

        [Fact]
        public void ATestChoosesADialogOptionThroughThePlayerLoop()
        {
            // Trace: after 150 frames the question and options show (screens[0]). Two D presses
            // mark the second option (screens[1]), and Return with 20 frames starts its answer
            // (screens[2]). After 150 frames the dialog is back (screens[3]). Thanks is clicked
            // and Return pressed during its answer, then Goodbye is clicked (screens[4]). 100 more
            // frames return to Normal (screens[5]).
            string output = Game.Run(Library, "clickon Librarian", "frames 150", "screen",
                "key D", "frames 2", "key D", "frames 2", "screen", "key Return", "frames 20", "screen",
                "frames 150", "screen", "clickon Thanks", "frames 5", "key Return", "frames 150", "clickon Goodbye", "frames 5", "screen", "frames 100", "screen");
            string[] screens = Game.Screens(output);
            // the question and the active options; the hidden one stays hidden
            Assert.Contains("state: Dialog", screens[0]);
            Assert.Contains("text DialogQuestion: \"Guten Tag! Was kann ich für dich tun?\"", screens[0]);
            Assert.Contains("\"Wo stehen die alten Bücher?\"", screens[0]);
            Assert.Contains("\"Darf ich ein Buch ausleihen?\"", screens[0]);
            Assert.Contains("\"Auf Wiedersehen.\"", screens[0]);
            // The option its script shows later must be absent before the second option has been
            // chosen.
            Assert.DoesNotContain("Danke für das Buch!", screens[0]);
            // the direction keys select the second option (its row, 94), Return runs its script
            Assert.Contains("picture 94: ButtonSelected", screens[1]);
            Assert.Contains("\"Hier, nimm dieses Buch. \"", screens[2]);
            // the dialog comes back with the option its script showed
            Assert.Contains("state: Dialog", screens[3]);
            Assert.Contains("\"Danke für das Buch!\"", screens[3]);
            // a second round's option plays its answer once: Return during the answer does not choose again
            Assert.Single(output.Split('\n'), l => l == "Speech: Gern geschehen.");
            // the mouse chooses the end option: its answer, then the game is Normal again
            Assert.Contains("\"Bis bald! \"", screens[4]);
            Assert.DoesNotContain("DialogOption", screens[4]);
            Assert.Contains("state: Normal (overall Normal)", screens[5]);
        }

        [Fact]
        public void TheAnswerTimerRunsTheTimeoutScriptAndAnAnswerStopsIt()
        {
            // No answer is given: the question shows at 100 frames, the timeout's line at 250, and
            // Normal at 350.
            string late = Game.Run(Library, "clickon Student", "frames 100", "screen", "frames 150", "screen", "frames 100", "screen");
            string[] screens = Game.Screens(late);
            Assert.Contains("\"Schnell, ja oder nein?\"", screens[0]);
            // The doubled backslash matches a literal backslash-n in the printout, which writes a
            // text's line break that way.
            Assert.Contains("text InteractTitle: \"Student\\nSprechen\"", screens[0]);
            Assert.Contains("text DialogOption1Text: \"Nein\"", screens[0]);
            Assert.Contains("\"Zu spät! \"", screens[1]);
            Assert.DoesNotContain("DialogOption", screens[1]);
            Assert.Contains("state: Normal (overall Normal)", screens[2]);

            // AnswerNo is clicked at frame 100, before the timeout's line would come, and the run
            // then waits 250 frames. The timeout line must therefore appear nowhere in the output.
            string answered = Game.Run(Library, "clickon Student", "frames 100", "clickon AnswerNo", "frames 250", "screen");
            Assert.DoesNotContain("Zu spät!", answered);
            Assert.Contains("state: Normal (overall Normal)", Game.LastScreen(answered));
        }

        [Fact]
        public void TheOldDialogMenuRunsWhereASceneHoldsIt()
        {
            // Copies the Library prefix into a list so the menu's setup lines can follow it.
            var lines = new System.Collections.Generic.List<string>(Library);
            for (int i = 0; i < 5; i++)
            {
                // The height falls in steps of 0.05 from 0.3 for i = 0 to 4, matching the panelPos
                // values below. InvariantCulture writes the decimal point as a dot on any machine.
                lines.Add("new MenuDialog" + i + " 0 " + (0.3f - 0.05f * i).ToString(System.Globalization.CultureInfo.InvariantCulture) + " 1");
                lines.Add("new MenuText" + i);
                lines.Add("add MenuText" + i + " GUIText");
                lines.Add("set MenuText" + i + " Transform.parent MenuDialog" + i);
            }
            // Trace: OldBook is clicked and after 20 frames the menu shows (screens[0]). Return
            // with nothing marked changes nothing (screens[1]). S then marks the first option and
            // Return runs it (screens[2]). 100 frames later the menu shows again (screens[3]).
            lines.AddRange(new[] { "new MenuDialogActive", "new OldDialog", "add OldDialog DialogMenu", "set OldDialog DialogMenu.panelPos 0.3,0.25,0.2,0.15,0.1",
                "frames 2", "clickon OldBook", "frames 20", "screen", "key Return", "frames 2", "screen",
                "frames 100", "key S", "frames 2", "key Return", "frames 2", "screen", "frames 100", "screen" });
            // The string[] is passed as the params array itself, by array covariance, so each
            // string becomes one input line.
            string output = Game.Run(lines.ToArray());
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Dialog", screens[0]);
            Assert.Contains("text MenuText0: \"Was steht im alten Buch?\"", screens[0]);
            Assert.Contains("text MenuText1: \"Zurück.\"", screens[0]);
            // nothing marked: Return chooses nothing
            Assert.DoesNotContain("Alte Geschichten.", screens[1]);
            // the first option runs its script and the dialog shows again
            Assert.Contains("\"Alte Geschichten. \"", screens[2]);
            Assert.Contains("text MenuText0: \"Was steht im alten Buch?\"", screens[3]);
        }

        [Fact]
        public void EscapeOpensAndClosesTheInGameMenuAndTheArrowsMoveTheSelection()
        {
            // Escape opens the menu before the click on the librarian. Two S presses then move the
            // mark, and a second Escape closes the menu.
            string output = Game.Run(Library, "key Escape", "frames 2", "clickon Librarian", "frames 20", "screen", "key S", "frames 2", "key S", "frames 2", "screen",
                "key Escape", "frames 2", "screen");
            string[] screens = Game.Screens(output);
            // a click on a character behind the menu starts nothing
            Assert.Contains("state: InGameMenu (overall Normal)", screens[0]);
            // Checked on the whole output: the librarian's greeting never comes, even after the
            // menu closes.
            Assert.DoesNotContain("Guten Tag!", output);
            Assert.Contains("text InGameMenuContinueText: \"Weiter\"", screens[0]);
            Assert.Contains("text InGameMenuLoadText: \"Laden\"", screens[0]);
            Assert.Contains("picture InGameMenuSave: ButtonSelected", screens[1]);
            // The trailing space keeps this from matching "ButtonSelected".
            Assert.Contains("picture InGameMenuContinue: Button ", screens[1]);
            Assert.Contains("state: Normal (overall Normal)", screens[2]);
            Assert.DoesNotContain("InGameMenu", screens[2]);
        }

        [Fact]
        public void PPausesTheTextAndTheTimeAndResumes()
        {
            // With only 60 frames of entry, the room's first speech is still running when P is
            // pressed. It survives 300 paused frames and is gone 300 frames after resuming.
            string output = Game.Run(Game.Enter("LibraryButton", 60), "key P", "frames 300", "screen", "key P", "frames 300", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Pause", screens[0]);
            Assert.Contains("\"Hier riecht es nach alten Büchern. \"", screens[0]);
            // The time in the speech's printout still reads 2.5 s after 300 paused frames.
            Assert.Contains("2.5 s)", screens[0]);
            Assert.Contains("text PausePanel: \"Pause\"", screens[0]);
            Assert.Contains("state: Normal (overall Normal)", screens[1]);
            Assert.DoesNotContain("Hier riecht es", screens[1]);
            Assert.DoesNotContain("PausePanel", screens[1]);
        }

        [Fact]
        public void TheMainMenuButtonAsksAndGoesBackToTheMainMenu()
        {
            // Trace: the main-menu button asks first (screens[0]), and No returns to the in-game
            // menu (screens[1]). Asking again and answering Yes leads to the main menu after 200
            // frames (screens[2]). The Library can then be entered again (screens[3]).
            string output = Game.Run(Library, "key Escape", "frames 2", "clickon InGameMenuMainMenu", "frames 2", "screen",
                "clickon RequesterNo", "frames 2", "screen", "clickon InGameMenuMainMenu", "frames 2", "clickon RequesterYes", "frames 200", "screen",
                "key S", "frames 2", "clickon LibraryButton", "frames 150", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("text RequesterQuestion: \"Zurück zum Hauptmenü?\"", screens[0]);
            Assert.DoesNotContain("InGameMenuContinue", screens[0]);
            Assert.Contains("text InGameMenuContinueText: \"Weiter\"", screens[1]);
            Assert.DoesNotContain("Requester", screens[1]);
            Assert.Contains("state: MainMenu (overall MainMenu)", screens[2]);
            Assert.Contains("scene: MainMenu", screens[2]);
            Assert.Contains("scene: Library", screens[3]);
        }

        [Fact]
        public void AURLButtonOpensItsAddress()
        {
            // Builds a MenuSystem from scratch: a 120 by 30 inset centred on its point, with a
            // MenuButton and a URLButton holding the address. The system is set active on start.
            // Two frames let it start before the click.
            string output = Game.Run("frames 60", "new Links", "add Links MenuSystem", "new WebButton 0.5 0.9 1", "add WebButton GUITexture",
                "set WebButton GUITexture.pixelInset -60 -15 120 30", "set WebButton Transform.localScale 0 0 1", "add WebButton MenuButton",
                "add WebButton URLButton", "set WebButton URLButton.url https://example.com/game", "set Links MenuSystem.Buttons WebButton",
                "set Links MenuSystem.isActiveOnStart true", "frames 2", "clickon WebButton", "frames 2");
            // The host's printout carries the OpenURL call and its address, so the test reads it
            // from the output.
            Assert.Contains("OpenURL: https://example.com/game", output);
        }
    }
}
