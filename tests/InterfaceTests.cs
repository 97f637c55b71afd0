/*
 * Drives the Office's timers, quests, tutorials, interface panel, buttons and diary through the
 * host. Tests read the state, texts, pictures and sounds of each `screen` snapshot. Most start
 * from the Office prefix; some build objects with new/add/set lines, and some set fields before
 * entering. Frame counts place each snapshot before or after a timer, fade or script ends. One
 * test first writes an options file into its data folder and runs through Game.RunIn; the others
 * use Game.Run's own fresh folder.
 */
using System.IO;
using Xunit;

namespace Tests
{
    // Timers, quests, tutorials, the interface panel and the diary, in the sample game's Office
    public class InterfaceTests
    {
        /// <summary>
        /// The Office's entry gets 200 frames instead of Enter's default 150.
        /// </summary>
        static readonly string[] Office = Game.Enter("OfficeButton", 200);

        [Fact]
        public void ATimerRunsOutThroughThePlayerLoopAndRunsItsResultScript()
        {
            // At 50 frames the timer text reads 00:02. After 120 more frames it has run out: its
            // result line shows and the timer text is gone.
            string output = Game.Run(Office, "clickon TimerButton", "frames 50", "screen", "frames 120", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("text TimerText: \"00:02\"", screens[0]);
            string end = screens[1];
            Assert.Contains("Die Zeit ist um!", end);
            Assert.DoesNotContain("TimerText", end);
        }

        [Fact]
        public void AStoppedTimerRunsNothing()
        {
            // The first stop comes with no timer running (screens[0]). The second stops a timer
            // started 50 frames earlier (screens[1]). 200 frames later (screens[2]), its end line
            // must not have appeared anywhere in the output.
            string output = Game.Run(Office, "clickon StopTimerButton", "frames 60", "screen",
                "clickon TimerButton", "frames 50", "clickon StopTimerButton", "frames 60", "screen", "frames 200", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("Keine Uhr läuft.", screens[0]);
            Assert.Contains("Du hältst die Uhr an.", screens[1]);
            Assert.DoesNotContain("TimerText", screens[1]);
            Assert.DoesNotContain("Die Zeit ist um!", output);
        }

        [Fact]
        public void TheAnalogTimerShowsItsDialAndPlaysTheMusicOfItsLevel()
        {
            string output = Game.Run(Office, "clickon AnalogTimerButton", "frames 10", "screen", "frames 300", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("picture TimerPointer", screens[0]);
            // The space after timerLevel keeps this from matching "timerLevel2".
            Assert.Contains("sound timerLevel on", screens[0]);
            // After 300 more frames the timer plays the later level's music.
            Assert.Contains("sound timerLevel2 on", screens[1]);
        }

        [Fact]
        public void AQuestBannerShowsAndFadesAndAQuestSetInACutsceneWaitsForNormal()
        {
            // Trace: the quest banner shows at 10 frames (screens[0]) and is gone 120 later
            // (screens[1]). MailButton starts a cutscene that sets a quest without showing it
            // (screens[2]); 60 frames later the game is Normal and the quest shows (screens[3]).
            // After 150 frames the mouse at the top edge brings up the panel for the task help
            // click (screens[4]).
            string output = Game.Run(Office, "clickon QuestButton", "frames 10", "screen", "frames 120", "screen",
                "clickon MailButton", "frames 80", "screen", "frames 60", "screen",
                "frames 150", "mouse 640 700", "frames 3", "clickon TaskHelpButton", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            string shown = screens[0];
            Assert.Contains("text QuestTitle: \"Neue Aufgabe\"", shown);
            Assert.Contains("Finde den Schlüssel zum Schreibtisch.", shown);
            Assert.Contains("sound newQuest", shown);
            Assert.DoesNotContain("QuestTitle", screens[1]);
            string cutscene = screens[2];
            Assert.Contains("state: Cutscene", cutscene);
            Assert.Contains("Erst einmal die Post lesen.", cutscene);
            Assert.DoesNotContain("QuestTitle", cutscene);
            string normal = screens[3];
            Assert.Contains("state: Normal", normal);
            Assert.Contains("text QuestTitle: \"Post beantworten\"", normal);
            Assert.Contains("text QuestMessage: \"Antworte auf den Brief. \"", normal);
            // the panel's task help button shows the active quest again
            Assert.Contains("text QuestTitle: \"Post beantworten\"", screens[4]);
        }

        [Fact]
        public void AQuestManagerWithoutTitleSymbolsShowsAndHidesItsQuest()
        {
            // Only the panel, title text and message text are set, so the manager runs with its
            // other fields unset. Two frames let it start before the quest button is clicked.
            string output = Game.Run(Office, "new Quests", "add Quests QuestManager", "set Quests QuestManager.panel QuestPanel",
                "set Quests QuestManager.titleText QuestTitle", "set Quests QuestManager.messageText QuestMessage", "frames 2",
                "clickon QuestButton", "frames 10", "screen", "frames 120", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("text QuestTitle: \"Neue Aufgabe\"", screens[0]);
            Assert.DoesNotContain("QuestTitle", screens[1]);
        }

        [Fact]
        public void ATutorialHintShowsOnceWhenTheTutorialOptionIsOff()
        {
            Game.InFolder(data =>
            {
                Directory.CreateDirectory(Path.Combine(data, "SampleGame"));
                // Writes the options file into the folder's SampleGame folder before the run. Its
                // first line sets Tutorial to 0; the second line is copied as it stands.
                File.WriteAllText(Path.Combine(data, "SampleGame", "Options.txt"), "Tutorial?0\ntext,ge$graphic,ge$speech,ge");
                // Both clicks happen in one run, so the hint's once-only rule is tested within a
                // single game.
                string output = Game.RunIn(data, Office, "clickon TutorialButton", "frames 5", "screen", "clickon TutorialButton", "frames 5", "screen");
                string[] screens = Game.Screens(output);
                string first = screens[0];
                Assert.Contains("picture TutorialIcon(Clone): keyboardMouseVertical", first);
                Assert.Contains("Maus an den oberen Rand: die Leiste", first);
                // The second click shows neither the icon nor the text.
                Assert.DoesNotContain("TutorialIcon", screens[1]);
                Assert.DoesNotContain("TutorialText", screens[1]);
            });
        }

        [Fact]
        public void F1OpensTheTutorialOverlayWhichPagesAndCloses()
        {
            // F1 opens page 0, D turns to page 1, A goes back to page 0, and F1 closes the
            // overlay.
            string output = Game.Run(Office, "key F1", "frames 5", "screen", "key D", "frames 2", "screen", "key A", "frames 2", "screen",
                "key F1", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("state: Tutorial", screens[0]);
            Assert.Contains("picture TutorialBookPage0", screens[0]);
            Assert.Contains("picture TutorialBookPage1", screens[1]);
            Assert.Contains("picture TutorialBookPage0", screens[2]);
            string closed = screens[3];
            Assert.Contains("state: Normal", closed);
            Assert.DoesNotContain("TutorialBook", closed);
            // Checked on the whole output: none of these keys may switch the control mode.
            Assert.DoesNotContain("changeControl", output);
        }

        [Fact]
        public void TheHelpButtonPressedDuringThePauseOpensNoTutorial()
        {
            // Action switches to the gamepad. GameHelp is pressed while paused, and after P
            // resumes, the press must not open the tutorial.
            string output = Game.Run(Office, "button Action", "key P", "frames 2", "button GameHelp", "frames 2", "key P", "frames 5", "screen");
            Assert.Contains("state: Normal", Game.LastScreen(output));
            Assert.DoesNotContain("TutorialBook", Game.LastScreen(output));
        }

        [Fact]
        public void ThePanelShowsAtTheTopEdgeLocksAndItsInventoryButtonOpensTheInventory()
        {
            // Trace: the mouse at the top edge shows the panel (screens[0]), and moving away hides
            // it (screens[1]). Clicking UnlockedButton keeps it showing after moving away, now
            // with LockedButton (screens[2]). LockedButton is clicked again before the inventory
            // button opens the inventory (screens[3]). The menu button then opens the in-game menu
            // (screens[4]).
            string output = Game.Run(Office, "mouse 640 700", "frames 3", "screen", "mouse 640 300", "frames 3", "screen",
                "mouse 640 700", "frames 3", "clickon UnlockedButton", "mouse 640 300", "frames 3", "screen",
                "mouse 640 700", "frames 3", "clickon LockedButton", "clickon InventarButton", "frames 5", "screen",
                "clickon MenuButton", "frames 5", "screen");
            string[] screens = Game.Screens(output);
            string top = screens[0];
            Assert.Contains("picture InventarButton", top);
            Assert.Contains("picture UnlockedButton", top);
            Assert.DoesNotContain("InventarButton", screens[1]);
            string locked = screens[2];
            Assert.Contains("picture InventarButton", locked);
            Assert.Contains("picture LockedButton", locked);
            Assert.Contains("state: Inventar (overall Inventar)", screens[3]);
            Assert.Contains("state: InGameMenu (overall Normal)", screens[4]);
        }

        [Fact]
        public void ThePlayerSwitchButtonsTooltipShowsAndGoes()
        {
            // The interface's switch kind and player choice are set in the main menu before
            // entering the Office. Hovering the first player display brings the tooltip, and
            // moving away removes it while the display stays.
            string output = Game.Run("frames 60", "set InterfaceManager InterfaceManager.switchKind Slide",
                "set MainGameScript MainGameScript.choosableBetweenPlayers true", "clickon OfficeButton", "frames 200",
                "mouseon PlayerDisplay0", "frames 2", "screen", "mouse 640 300", "frames 2", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("text TooltipText(Clone): \"Charakter wechseln\"", screens[0]);
            Assert.Contains("picture PlayerDisplay0", screens[1]);
            Assert.DoesNotContain("TooltipText", screens[1]);
        }

        [Fact]
        public void AMultiFunctionButtonHidesItsChildrenAgainAfterAnActionChildWasHovered()
        {
            // Builds a Direct parent and a child linked both ways. It activates the child, hovers
            // it, leaves to (640, 50) and hovers the parent: the child still shows (screens[0]).
            // Leaving the parent again hides the child (screens[1]).
            string output = Game.Run("frames 60", "new Parent 0.3 0.5 1", "add Parent GUITexture", "set Parent GUITexture.texture Images/ScriptRoom/Sign",
                "set Parent Transform.localScale 0.1 0.1 1", "add Parent MultiFunctionButton", "set Parent MultiFunctionButton.function Direct",
                "new Child 0.7 0.5 1", "add Child GUITexture", "set Child GUITexture.texture Images/ScriptRoom/Sign", "set Child Transform.localScale 0.1 0.1 1",
                "add Child MultiFunctionButton", "set Child MultiFunctionButton.parentButton Parent", "set Parent MultiFunctionButton.childButtons Child", "frames 2",
                "set Child GameObject.active true", "mouseon Child", "mouse 640 50", "mouseon Parent", "frames 2", "screen", "mouse 640 50", "frames 2", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("picture Child", screens[0]);
            Assert.DoesNotContain("picture Child", screens[1]);
        }

        [Fact]
        public void SetInterfaceShowsHidesAndDeletesAnInterfaceWhoseScriptButtonActs()
        {
            // The first click shows the interface's button (screens[0]), and clicking it runs its
            // script (screens[1]). 100 frames later the button is gone (screens[2]). Two more
            // clicks on InterfaceButton then give screens[3].
            string output = Game.Run(Office, "clickon InterfaceButton", "frames 5", "screen", "clickon PanelScript", "frames 10", "screen",
                "frames 100", "screen", "clickon InterfaceButton", "frames 5", "clickon InterfaceButton", "frames 10", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("picture 161: ScriptButton", screens[0]);
            Assert.Contains("Der Knopf in der Leiste wirkt.", screens[1]);
            Assert.DoesNotContain("picture 161", screens[2]);
            Assert.Contains("Der Knopf ist fort.", screens[3]);
        }

        [Fact]
        public void TheDiaryOpensTurnsAPageAndCloses()
        {
            // The mouse at the top edge brings up the panel so the diary button can be clicked;
            // each step gets 60 frames before its screen.
            string output = Game.Run(Office, "mouse 640 700", "frames 3", "clickon DiaryButton", "frames 60", "screen",
                "clickon DiaryRight", "frames 60", "screen", "clickon DiaryClose", "frames 60", "screen");
            string[] screens = Game.Screens(output);
            string open = screens[0];
            Assert.Contains("state: Diary", open);
            // The printout gives the diary's current page and page count, so turning right moves
            // from 1 to 2 of the same 6.
            Assert.Contains("book Diary: page 1 of 6", open);
            Assert.Contains("picture DiaryRight", open);
            Assert.Contains("book Diary: page 2 of 6", screens[1]);
            string closed = screens[2];
            Assert.Contains("state: Normal", closed);
            Assert.DoesNotContain("book Diary", closed);
            Assert.DoesNotContain("picture DiaryRight", closed);
        }
    }
}
