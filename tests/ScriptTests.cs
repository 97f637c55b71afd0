using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // The screenplay's scripts in the ScriptRoom (rows 30-51): its entry script and the buttons that try a group each.
    public class ScriptTests
    {
        /// <summary>
        /// The text of branches the room's scripts must not reach; one test expects it after
        /// changing the screenplay so the main script's if finds another value.
        /// </summary>
        const string Wrong = "Falscher Zweig!";

        // menu -> ScriptRoom, until its entry script has ended
        static readonly string[] Enter = Game.Enter("ScriptRoomButton", 520);
        // the SignButton's script, which the tests of the picture's fades and of flexible texts change
        const string SignScript = "setGUI(show,46)#45#setGUI(hide,46,true)";

        // a screen every `step` frames, `count` times
        static string[] Watch(int count, int step)
        {
            List<string> lines = new List<string>();
            // Each pair waits first, so Watch(3, 25) gives screens 25, 50 and 75 frames after the
            // command before it.
            for (int i = 0; i < count; i++) { lines.Add("frames " + step); lines.Add("screen"); }
            return lines.ToArray();
        }

        // the subtitles of a screen, top (older, fading out) to bottom (newest)
        static List<string> Texts(string screen)
        {
            List<string> texts = new List<string>();
            // Only subtitles with a space before the closing quote match, and the text is kept
            // without that space; . stops at a line end, so one screen line gives at most one
            // text.
            foreach (Match m in Regex.Matches(screen, "text SubtitleText\\(Clone\\): \"(.*) \" at"))
                texts.Add(m.Groups[1].Value);
            return texts;
        }

        // the subtitles in the order they first appeared
        static List<string> TextsInOrder(string output)
        {
            List<string> order = new List<string>();
            foreach (string screen in Game.Screens(output))
                foreach (string text in Texts(screen))
                    if (!order.Contains(text)) order.Add(text);
            return order;
        }

        [Fact]
        public void TheEntryScriptRunsThroughTheInterpreterAndTakesTheBranchesItsVariablesChoose()
        {
            // Not Enter: the watch starts at the click, 24 screens 25 frames apart, so the main
            // menu's welcome can still show in the first ones.
            string output = Game.Run("frames 60", "clickon ScriptRoomButton", Watch(24, 25));
            // set/random/compare/setVar choose the if's first branch, isTimerActive/isInv the elseif of the second if (whose
            // nested if stays skipped), skip() drops a text, fx( inserts a script, jump( goes on in another whose break() ends it
            List<string> texts = TextsInOrder(output);
            // Remove drops a single entry, which is enough as TextsInOrder holds each text once.
            texts.Remove("Willkommen im Hauptmenü.");
            Assert.Equal(new[] { "Willkommen im Skriptraum.", "Der Zähler steht auf vier.", "Keine Uhr läuft, die Tasche ist leer.",
                "Ein eingeschobenes Skript.", "Ein Sprung in ein anderes Skript." }, texts);
            Assert.DoesNotContain(Wrong, output);
            Assert.Contains("state: Normal", Game.LastScreen(output));
        }

        [Fact]
        public void SubtitlesShowInTheScriptsOrderAndEscSkipsOne()
        {
            string output = Game.Run(Enter, "clickon TextButton", "frames 10", "screen", "key Escape", "frames 2", "screen", Watch(8, 25));
            string[] screens = Game.Screens(output);
            // [^1] is the bottom, newest subtitle.
            Assert.Equal("Ein einfacher Text.", Texts(screens[0])[^1]);
            // Esc: the next text at once, not after the first one's 0.95 s
            Assert.Equal("Ein Text aus der Sprachdatei.", Texts(screens[1])[^1]);
            Assert.Equal(new[] { "Ein einfacher Text.", "Ein Text aus der Sprachdatei.", "Alles hält für diesen Text an.", "Die Lampe spricht.", "Ein Seitentext." },
                TextsInOrder(output));
            // stopForText( holds the game in a cutscene until switchGameState(Normal)
            Assert.Contains(screens, s => s.Contains("state: Cutscene (overall Cutscene)") && Texts(s).Contains("Alles hält für diesen Text an."));
            Assert.Contains("state: Normal (overall Normal)", Game.LastScreen(output));
        }

        [Fact]
        public void SetSwitchesTheLampAndItsValueChoosesTheNextClicksBranch()
        {
            string output = Game.Run(Enter, "screen", "clickon StateButton", "frames 10", "screen", "frames 50", "screen", "frames 50", "screen",
                "clickon StateButton", "frames 10", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("object 44 Lamp at", screens[0]);
            Assert.Contains("object 44 Lamp (hidden) at", screens[1]);
            Assert.Contains("object 44 Lamp at", screens[2]);
            Assert.DoesNotContain("Lamp", screens[3]);
            Assert.Contains("object 44 Lamp at", screens[4]);

            // back in the main menu the screenplay is fresh again: the ScriptRoom shows its lamp
            output = Game.Run(Enter, "clickon StateButton", "frames 120", "key Escape", "frames 2", "clickon InGameMenuMainMenu", "frames 2",
                "clickon RequesterYes", "frames 120", Enter.Skip(1), "screen");
            Assert.Contains("object 44 Lamp at", Game.LastScreen(output));
        }

        [Fact]
        public void ASequenceSpeaksBesideTheMainScriptAndLoops()
        {
            // The first screen catches the main script alone; 20 frames later the sequence's text
            // stands beside it.
            string output = Game.Run(Enter, "clickon SequenceButton", "frames 10", "screen", "frames 20", "screen", Watch(8, 25));
            string[] screens = Game.Screens(output);
            Assert.Equal(new[] { "Das Hauptskript spricht." }, Texts(screens[0]));
            Assert.Equal(new[] { "Das Hauptskript spricht.", "Die Sequenz spricht nebenher." }, Texts(screens[1]));
            // the looping sequence counts up while the main script waits, so its if shows the first branch
            Assert.Contains("Die Sequenz lief mehrmals.", output);
            Assert.DoesNotContain(Wrong, output);
        }

        [Fact]
        public void ASequenceSpeaksWithItsVoiceWaitsForItAndItsLoopWaitsItsLastWait()
        {
            // the text sequence speaks the director's line with his voice and holds its next order until the line ends; the
            // counting loop waits its last wait(4) before it starts again, so after 3 s the main script's if finds 1
            string output = Game.RunWith("screenplay.txt", new[] { "wait(0.5)#41", "wait(0.5)#letSpeak(44,84,false)#41", "set(37,+1)#wait(0.5)", "set(37,+1)#wait(4)" },
                Enter, "clickon SequenceButton", "frames 40", "screen", Watch(10, 25));
            string[] screens = Game.Screens(output);
            Assert.Contains("Ruhe bitte, wir drehen!", Texts(screens[0]));
            Assert.Contains("sound Quiet on SoundObject", screens[0]);
            Assert.DoesNotContain("Die Sequenz spricht nebenher.", screens[0]);
            Assert.Contains("Die Sequenz spricht nebenher.", TextsInOrder(output));
            // Here the main script's if finds 1, so the wrong branch's text is the expected one.
            Assert.Contains(Wrong, TextsInOrder(output));
        }

        [Fact]
        public void LetSpeakSpeaksForASpeakerTheSceneDoesNotHoldAndShowsALineWhoseVoiceIsMissing()
        {
            // the studio's director speaks in the ScriptRoom, with his voice
            string output = Game.RunWith("screenplay.txt", new[] { "letSpeak(44,40,false)", "letSpeak(137,84,false)" }, Enter, "clickon TextButton", Watch(8, 25));
            Assert.Contains("Ruhe bitte, wir drehen!", TextsInOrder(output));
            Assert.Contains("sound Quiet on SoundObject", output);
            // the lamp's line names a voice that is not there: the line shows as text
            output = Game.RunWith("loca_ge.txt", new[] { "Die Lampe spricht.", "Die Lampe spricht.|Lamp/Speaks" }, Enter, "clickon TextButton", Watch(8, 25));
            Assert.Contains("Die Lampe spricht.", TextsInOrder(output));
        }

        [Fact]
        public void TheSystemLibraryPrintsDownloadsAndAnswersWithoutAStore()
        {
            Game.InFolder(data =>
            {
                string output = Game.RunIn(data, Enter, "clickon LibraryButton", Watch(6, 25));
                Assert.Contains("VariablenAusgabe: counter = 4", output);
                Assert.Contains("TestAusgabe: Bibliothek", output);
                Assert.Contains("Kein Alert: Bewerten", output);
                Assert.Contains("Achievement ScriptRoom: 100%", output);
                // the texts and the script come from StreamingAssets/Downloads, are kept in ExternResources and used at once
                Assert.Equal(new[] { "Die geladenen Texte.", "Das geladene Skript." }, TextsInOrder(output));
                // The kept copies are written into the data folder, under
                // Documents/ExternResources.
                Assert.True(File.Exists(Path.Combine(data, "Documents", "ExternResources", "screenplay.txt")));
                Assert.Contains("Die geladenen Texte.", File.ReadAllText(Path.Combine(data, "Documents", "ExternResources", "loca_ge.txt")));
            });
        }

        [Fact]
        public void SetCrowReachesTheMiniGameLibraryAndSetGuiShowsAndHidesTheSign()
        {
            // Crow and Sign are built by commands before the buttons are used; CrowExecution gets
            // the Crow and the places it flies between.
            string output = Game.Run(Enter, "add Crow Animator", "add Crow CrowExecution", "set Crow CrowExecution.crow Crow", "set Crow CrowExecution.places WP_ScriptRoom,Lamp",
                "add Sign GUITexture", "set Sign GUITexture.texture Images/ScriptRoom/Sign", "set Sign GUITexture.color 1 1 1 0",
                "set Sign Transform.position 0.5 0.6 0", "set Sign Transform.localScale 0.2 0.1 1", "add Sign ScriptHandeledGUI",
                "frames 2", "screen", "clickon CrowButton", "frames 150", "screen", "clickon SignButton", "frames 5", "screen", "frames 150", "screen");
            string[] screens = Game.Screens(output);
            Assert.DoesNotContain("object 45 Crow", screens[0]);
            Assert.DoesNotContain("picture", screens[0]);
            // the crow has flown from its place to the lamp
            Assert.Contains("object 45 Crow at (1051.54, 297.65)", screens[1]);
            Assert.Contains("Der Rabe fliegt los.", output);
            // 640 is half of the 1280 columns, 432 is 0.6 of the 720 rows.
            Assert.Contains("picture 46: Sign at (640, 432)", screens[2]);
            Assert.Contains("Eine Tafel erscheint.", screens[2]);
            // 150 frames later the hide's fade has ended and the picture is gone.
            Assert.DoesNotContain("picture", screens[3]);
        }

        // the SignButton's script as a downloaded screenplay (ExternResources) has it
        [Fact]
        public void SetGuiWithoutFadeEndsARunningFade()
        {
            string[] sign = { "add Sign GUITexture", "set Sign GUITexture.texture Images/ScriptRoom/Sign", "set Sign GUITexture.color 1 1 1 0",
                "set Sign Transform.position 0.5 0.6 0", "set Sign Transform.localScale 0.2 0.1 1", "add Sign ScriptHandeledGUI", "frames 2" };
            // shown again while its hide fades: it stays
            string again = Game.Run(Enter, sign, "clickon SignButton", "frames 75", "clickon SignButton", "frames 25", "screen");
            Assert.Contains("picture 46: Sign", Game.LastScreen(again));
            // hidden while its show fades in: it stays hidden
            string hidden = Game.RunWith("screenplay.txt", new[] { SignScript, "setGUI(show,46,true)#setGUI(hide,46)" }, Enter, sign, "clickon SignButton", "frames 60", "screen");
            Assert.DoesNotContain("picture 46", Game.LastScreen(hidden));
        }

        [Fact]
        public void AFlexibleTextSetAgainUnderItsNameReplacesTheOne()
        {
            // Three texts under the one name Score, the second shown character by character.
            string output = Game.RunWith("screenplay.txt", new[] { SignScript, "setFlexibleText(fade,Score,Punkte 1,0,0.5,0.5,1,0.5,2,0.5)" +
                "#setFlexibleText(character,Score,Punkte 2,0,0.5,0.5,1,0.05,2,0.5)#setFlexibleText(fade,Score,Punkte 3,0,0.5,0.5,1,0.5,2,0.5)" },
                Enter, "new ScoreText", "add ScoreText GUIText", "set TextManager TextManager.textTemplates[0].GObject ScoreText",
                "frames 2", "clickon SignButton", "frames 60", "screen", "frames 200", "screen");
            string[] screens = Game.Screens(output);
            // A single ScoreText line: each new text replaced the one before.
            Assert.Single(Regex.Matches(screens[0], "text ScoreText"));
            Assert.Contains("text ScoreText(Clone): \"Punkte 3\"", screens[0]);
            // 200 frames later even the last text has gone.
            Assert.DoesNotContain("ScoreText", screens[1]);
        }
    }
}
