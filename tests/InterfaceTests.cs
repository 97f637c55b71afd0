using System;
using System.IO;
using Xunit;

namespace Tests
{
    // Timers, quests, tutorials, the interface panel and the diary, in the sample game's Office
    public class InterfaceTests
    {
        static readonly string[] ToOffice = { "frames 60", "clickon OfficeButton", "frames 200" };

        static string InOffice(params string[] lines)
        {
            string[] all = new string[ToOffice.Length + lines.Length];
            ToOffice.CopyTo(all, 0);
            lines.CopyTo(all, ToOffice.Length);
            return Game.Run(all);
        }

        // the printout of the n-th `screen` line of a run, up to the next input line
        static string Screen(string output, int n)
        {
            string[] screens = output.Split("=== screen");
            if (n + 1 >= screens.Length) return "";
            int end = screens[n + 1].IndexOf("\n> ", StringComparison.Ordinal);
            return end < 0 ? screens[n + 1] : screens[n + 1].Substring(0, end);
        }

        [Fact]
        public void ATimerRunsOutThroughThePlayerLoopAndRunsItsResultScript()
        {
            string output = InOffice("clickon TimerButton", "frames 50", "screen", "frames 120", "screen");
            Assert.Contains("text TimerText: \"00:02\"", Screen(output, 0));
            string end = Screen(output, 1);
            Assert.Contains("Die Zeit ist um!", end);
            Assert.DoesNotContain("TimerText", end);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void AStoppedTimerRunsNothing()
        {
            string output = InOffice("clickon StopTimerButton", "frames 60", "screen",
                "clickon TimerButton", "frames 50", "clickon StopTimerButton", "frames 60", "screen", "frames 200", "screen");
            Assert.Contains("Keine Uhr läuft.", Screen(output, 0));
            Assert.Contains("Du hältst die Uhr an.", Screen(output, 1));
            Assert.DoesNotContain("TimerText", Screen(output, 1));
            Assert.DoesNotContain("Die Zeit ist um!", output);
        }

        [Fact]
        public void TheAnalogTimerShowsItsDialAndPlaysTheMusicOfItsLevel()
        {
            string output = InOffice("clickon AnalogTimerButton", "frames 10", "screen", "frames 300", "screen");
            Assert.Contains("picture TimerPointer", Screen(output, 0));
            Assert.Contains("sound timerLevel on", Screen(output, 0));
            Assert.Contains("sound timerLevel2 on", Screen(output, 1));
        }

        [Fact]
        public void AQuestBannerShowsAndFadesAndAQuestSetInACutsceneWaitsForNormal()
        {
            string output = InOffice("clickon QuestButton", "frames 10", "screen", "frames 120", "screen",
                "clickon MailButton", "frames 80", "screen", "frames 60", "screen",
                "frames 150", "mouse 640 700", "frames 3", "clickon TaskHelpButton", "frames 5", "screen");
            string shown = Screen(output, 0);
            Assert.Contains("text QuestTitle: \"Neue Aufgabe\"", shown);
            Assert.Contains("Finde den Schlüssel zum Schreibtisch.", shown);
            Assert.Contains("sound newQuest", shown);
            Assert.DoesNotContain("QuestTitle", Screen(output, 1));
            string cutscene = Screen(output, 2);
            Assert.Contains("state: Cutscene", cutscene);
            Assert.Contains("Erst einmal die Post lesen.", cutscene);
            Assert.DoesNotContain("QuestTitle", cutscene);
            string normal = Screen(output, 3);
            Assert.Contains("state: Normal", normal);
            Assert.Contains("text QuestTitle: \"Post beantworten\"", normal);
            // the panel's task help button shows the active quest again
            Assert.Contains("text QuestTitle: \"Post beantworten\"", Screen(output, 4));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ATutorialHintShowsOnceWhenTheTutorialOptionIsOff()
        {
            string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(Path.Combine(data, "SampleGame"));
                File.WriteAllText(Path.Combine(data, "SampleGame", "Options.txt"), "Tutorial?0\ntext,ge$graphic,ge$speech,ge");
                string output = Game.RunIn(data, "frames 60", "clickon OfficeButton", "frames 200",
                    "clickon TutorialButton", "frames 5", "screen", "clickon TutorialButton", "frames 5", "screen");
                string first = Screen(output, 0);
                Assert.Contains("picture TutorialIcon(Clone): keyboardMouseVertical", first);
                Assert.Contains("Maus an den oberen Rand: die Leiste", first);
                Assert.DoesNotContain("TutorialIcon", Screen(output, 1));
                Assert.DoesNotContain("TutorialText", Screen(output, 1));
            }
            finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
        }

        [Fact]
        public void F1OpensTheTutorialOverlayWhichPagesAndCloses()
        {
            string output = InOffice("key F1", "frames 5", "screen", "key D", "frames 2", "screen", "key A", "frames 2", "screen",
                "key F1", "frames 5", "screen");
            Assert.Contains("state: Tutorial", Screen(output, 0));
            Assert.Contains("picture TutorialBookPage0", Screen(output, 0));
            Assert.Contains("picture TutorialBookPage1", Screen(output, 1));
            Assert.Contains("picture TutorialBookPage0", Screen(output, 2));
            string closed = Screen(output, 3);
            Assert.Contains("state: Normal", closed);
            Assert.DoesNotContain("TutorialBook", closed);
            Assert.DoesNotContain("changeControl", output);
        }

        [Fact]
        public void ThePanelShowsAtTheTopEdgeLocksAndItsInventoryButtonOpensTheInventory()
        {
            string output = InOffice("mouse 640 700", "frames 3", "screen", "mouse 640 300", "frames 3", "screen",
                "mouse 640 700", "frames 3", "clickon UnlockedButton", "mouse 640 300", "frames 3", "screen",
                "mouse 640 700", "frames 3", "clickon LockedButton", "clickon InventarButton", "frames 5", "screen",
                "clickon MenuButton", "frames 5", "screen");
            string top = Screen(output, 0);
            Assert.Contains("picture InventarButton", top);
            Assert.Contains("picture UnlockedButton", top);
            Assert.DoesNotContain("InventarButton", Screen(output, 1));
            string locked = Screen(output, 2);
            Assert.Contains("picture InventarButton", locked);
            Assert.Contains("picture LockedButton", locked);
            Assert.Contains("state: Inventar (overall Inventar)", Screen(output, 3));
            Assert.Contains("state: InGameMenu (overall Normal)", Screen(output, 4));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void ThePlayerSwitchButtonsTooltipShowsAndGoes()
        {
            string output = Game.Run("frames 60", "set InterfaceManager InterfaceManager.switchKind Slide",
                "set MainGameScript MainGameScript.choosableBetweenPlayers true", "clickon OfficeButton", "frames 200",
                "mouseon PlayerDisplay0", "frames 2", "screen", "mouse 640 300", "frames 2", "screen");
            Assert.Contains("text TooltipText(Clone): \"Charakter wechseln\"", Screen(output, 0));
            Assert.Contains("picture PlayerDisplay0", Screen(output, 1));
            Assert.DoesNotContain("TooltipText", Screen(output, 1));
        }

        [Fact]
        public void SetInterfaceShowsHidesAndDeletesAnInterfaceWhoseScriptButtonActs()
        {
            string output = InOffice("clickon InterfaceButton", "frames 5", "screen", "clickon PanelScript", "frames 10", "screen",
                "frames 100", "screen", "clickon InterfaceButton", "frames 5", "clickon InterfaceButton", "frames 10", "screen");
            Assert.Contains("picture 161: ScriptButton", Screen(output, 0));
            Assert.Contains("Der Knopf in der Leiste wirkt.", Screen(output, 1));
            Assert.DoesNotContain("picture 161", Screen(output, 2));
            Assert.Contains("Der Knopf ist fort.", Screen(output, 3));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void TheDiaryOpensTurnsAPageAndCloses()
        {
            string output = InOffice("mouse 640 700", "frames 3", "clickon DiaryButton", "frames 60", "screen",
                "clickon DiaryRight", "frames 60", "screen", "clickon DiaryClose", "frames 60", "screen");
            string open = Screen(output, 0);
            Assert.Contains("state: Diary", open);
            Assert.Contains("book Diary: page 1 of 6", open);
            Assert.Contains("picture DiaryRight", open);
            Assert.Contains("book Diary: page 2 of 6", Screen(output, 1));
            string closed = Screen(output, 2);
            Assert.Contains("state: Normal", closed);
            Assert.DoesNotContain("book Diary", closed);
            Assert.DoesNotContain("picture DiaryRight", closed);
        }
    }
}
