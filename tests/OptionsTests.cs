/*
 * Drives the game with scripted command lists (keys, clicks, frame waits, "screen" dumps) and
 * checks the dumped screen text and the Options.txt the game writes. The shared arrays below are
 * joined into one command run, and Game.Screens splits the output so that screens[i] belongs to
 * the i-th "screen" command. Tests that read Options.txt or restart the game use Game.InFolder, so
 * that two RunIn calls share one data folder and the second run starts from what the first one
 * saved.
 */
using System.IO;
using Xunit;

namespace Tests
{
    // Options and language: the options menu of the in-game menu (Options.optionTable through
    // MenuOptionSelection and MenuOptionBar, the ChangeLocaButton), Options.txt in the data folder, a restart.
    public class OptionsTests
    {
        /// <summary>
        /// Escape opens the in-game menu and the click opens its options menu; each "frames 2"
        /// gives the game frames to handle the input before the next command.
        /// </summary>
        static readonly string[] OptionsMenu = { "key Escape", "frames 2", "clickon InGameMenuOptions", "frames 2" };
        static readonly string[] Library = Game.Enter("LibraryButton");
        /// <summary>
        /// Escape twice leaves the options menu and then the in-game menu, back to play.
        /// </summary>
        static readonly string[] BackToGame = { "key Escape", "frames 2", "key Escape", "frames 2" };

        // the main menu scene holds a ChangeLocaButton for the text language, as the editor would put it there
        static readonly string[] LanguageButton = { "new LanguageButton 0.9 0.1 1", "add LanguageButton GUITexture",
            "set LanguageButton GUITexture.pixelInset -60 -15 120 30", "set LanguageButton Transform.localScale 0 0 1",
            "new LanguageText 0.87 0.11 2", "add LanguageText GUIText", "add LanguageButton ChangeLocaButton",
            "set LanguageButton ChangeLocaButton.contentName text", "set LanguageButton ChangeLocaButton.text LanguageText",
            "set LanguageButton ChangeLocaButton.keys ge,en", "set LanguageButton ChangeLocaButton.values[0].language German",
            "set LanguageButton ChangeLocaButton.values[1].language English", "frames 2" };

        [Fact]
        public void ATestChangesTheLanguageThroughTheGamesOwnCode()
        {
            Game.InFolder(data =>
            {
                // The screens are, in order: 0 before the language click, 1 after it, 2 in the
                // options menu of the Library, and 3 after talking to the Librarian.
                string output = Game.RunIn(data, "frames 60", LanguageButton, "screen", "clickon LanguageButton", "frames 2", "screen",
                    "clickon LibraryButton", "frames 150", OptionsMenu, "screen", BackToGame, "clickon Librarian", "frames 20", "screen");
                string[] screens = Game.Screens(output);
                Assert.Contains("text LanguageText: \"German\"", screens[0]);
                // the button sets the text language and saves it; the other contents follow the language option
                Assert.Contains("text LanguageText: \"English\"", screens[1]);
                Assert.Contains("text OptionLanguageText: \"Language\"", screens[2]);
                Assert.Contains("text OptionLanguageValue: \"English\"", screens[2]);
                Assert.Contains("text OptionSubtitlesValue: \"On\"", screens[2]);
                Assert.Contains("\"Good day! What can I do for you? \"", screens[3]);
                // Options.txt is read from the same data folder the run wrote to, so it holds the
                // saved state.
                string[] options = File.ReadAllLines(Path.Combine(data, "SampleGame", "Options.txt"));
                // The stored index follows the button's list order: German is 0 and English is 1
                // (compare "Language?0" in the next test).
                Assert.Contains("Language?1", options[0]);
                // The second line holds content,language pairs separated by '$', and all three
                // contents follow the chosen language.
                Assert.Equal(new[] { "text,en", "graphic,en", "speech,en" }, options[1].Split('$'));

                // after a restart the game is English from the main menu on
                string restarted = Game.RunIn(data, "frames 60", "screen", "clickon LibraryButton", "frames 120", "screen", "key Escape", "frames 2", "screen");
                screens = Game.Screens(restarted);
                Assert.Contains("\"Welcome to the main menu. \"", screens[0]);
                Assert.Contains("\"It smells of old books here. \"", screens[1]);
                Assert.Contains("text InGameMenuContinueText: \"Continue\"", screens[2]);
            });
        }

        [Fact]
        public void TheLanguageOptionSwitchesEveryContentAndBack()
        {
            Game.InFolder(data =>
            {
                // S moves the selection down one row, onto the language row, and D and A step its
                // value: D gives English (screens[0]) and A goes back to Deutsch (screens[1]),
                // which is also what gets saved.
                string output = Game.RunIn(data, Library, OptionsMenu, "key S", "frames 2", "key D", "frames 2", "screen", "key A", "frames 2", "screen");
                string[] screens = Game.Screens(output);
                Assert.Contains("text OptionLanguageValue: \"English\"", screens[0]);
                Assert.Contains("text OptionSubtitlesText: \"Subtitles\"", screens[0]);
                Assert.Contains("text OptionLanguageValue: \"Deutsch\"", screens[1]);
                Assert.Contains("text OptionSubtitlesText: \"Untertitel\"", screens[1]);
                string[] options = File.ReadAllLines(Path.Combine(data, "SampleGame", "Options.txt"));
                Assert.Contains("Language?0", options[0]);
                Assert.Equal(new[] { "text,ge", "graphic,ge", "speech,ge" }, options[1].Split('$'));
            });
        }

        [Fact]
        public void SubtitlesTurnedOffHideTheNextSubtitle()
        {
            // Two presses of S reach the subtitles row and A turns it off, so its value shows in
            // German as "Aus". The later screens come 20 and then 150 frames after the click on
            // the Librarian.
            string output = Game.Run(Library, OptionsMenu, "key S", "frames 2", "key S", "frames 2", "key A", "frames 2", "screen", BackToGame,
                "clickon Librarian", "frames 20", "screen", "frames 150", "screen");
            string[] screens = Game.Screens(output);
            Assert.Contains("text OptionSubtitlesValue: \"Aus\"", screens[0]);
            Assert.Contains("state: InGameMenu", screens[0]);
            Assert.Contains("state: Cutscene", screens[1]);
            Assert.DoesNotContain("SubtitleText", screens[1]);
            // the dialog still comes after the unshown text
            Assert.Contains("\"Darf ich ein Buch ausleihen?\"", screens[2]);
        }

        [Fact]
        public void AChangedVolumeIsInOptionsTxtAndAppliedAfterARestart()
        {
            Game.InFolder(data =>
            {
                // Holding A for 9 frames while the mouse is on the music row lowers the overall
                // music volume. The asserted result is 0.5.
                string output = Game.RunIn(data, Library, OptionsMenu, "mouseon OptionOverallMusic", "frames 2",
                    "hold A", "frames 9", "release A", "frames 2", BackToGame, "frames 5", "screen");
                Assert.Contains("sound Library on SoundObject (loop) volume 0.5", Game.LastScreen(output));
                // The pattern accepts "0.49999" as well, for a float written just under 0.5.
                Assert.Matches(@"OverallMusic\?0\.(5|49999)", File.ReadAllText(Path.Combine(data, "SampleGame", "Options.txt")));

                // The restart uses the same folder, so the stored volume is applied again on
                // entering the Library.
                string restarted = Game.RunIn(data, Library, "screen");
                Assert.Contains("sound Library on SoundObject (loop) volume 0.5", Game.LastScreen(restarted));
            });
        }
    }
}
