using System.IO;
using Xunit;

namespace Tests
{
    // Save games: the save menu of the in-game menu, loading after a restart (the save point's script, row 102,
    // tells the book and the loan), the scene stack (Library <-> ReadingRoom, rows 111-114), the autosave (Hourglass,
    // Mirror), the quick save (F4/F9) and the deletes (the Shredder's system(deleteSaveGames); Backspace only outside a Release).
    public class SaveTests
    {
        /// <summary>
        /// The commands that bring a fresh run from the main menu into the Library.
        /// </summary>
        static readonly string[] Library = Game.Enter("LibraryButton");
        /// <summary>
        /// The conversation that borrows the book; its frames let each step end before the next
        /// click.
        /// </summary>
        static readonly string[] BorrowTheBook = { "clickon Librarian", "frames 150", "clickon AskBook", "frames 150", "clickon Goodbye", "frames 100" };
        /// <summary>
        /// Saves into slot 0, then the two Escapes close the save menu and the in-game menu, so the
        /// commands after it run in the game again.
        /// </summary>
        static readonly string[] SaveNew = { "key Escape", "frames 2", "clickon InGameMenuSave", "frames 2", "clickon SaveSlot0", "frames 5", "key Escape", "frames 2", "key Escape", "frames 2" };
        /// <summary>
        /// Leaves the load menu open; the caller picks a slot or closes it.
        /// </summary>
        static readonly string[] OpenLoad = { "key Escape", "frames 2", "clickon InGameMenuLoad", "frames 2" };

        [Fact]
        public void ATestSavesAndLoadsThroughThePlayerLoop()
        {
            // Both RunIn calls share this folder: the second starts anew and finds only what the
            // first left on disk.
            Game.InFolder(data =>
            {
                string saved = Game.RunIn(data, Library, BorrowTheBook, "clickon CellarStairs", "frames 150", "screen", SaveNew);
                Assert.Contains("scene: Cellar", Game.LastScreen(saved));
                // every file in the data folder: the options, the save and its screenshot
                string game = Path.Combine(data, "SampleGame");
                Assert.True(File.Exists(Path.Combine(game, "Options.txt")));
                Assert.Single(Directory.GetFiles(Path.Combine(game, "SaveGames"), "saveGame_LH2_*.txt"));
                Assert.Single(Directory.GetFiles(Path.Combine(game, "Images", "SaveSlots"), "saveGame_LH2_*.png"));

                // a new start: the load menu lists the save; the chosen slot shows its date and screenshot; it loads the Cellar
                string loaded = Game.RunIn(data, Library, OpenLoad, "mouseon SaveSlot0", "frames 2", "screen", "click", "frames 100", "screen", "frames 100", "screen");
                string[] screens = Game.Screens(loaded);
                Assert.Contains("text SaveSlotText(Clone): \"Der Keller\"", screens[0]);
                Assert.Contains("picture SaveMenuPicture:", screens[0]);
                // The date is day.month.year, a literal \n, then the time; in the verbatim string
                // \\n matches the backslash and n as the screen prints them.
                Assert.Matches(@"text SaveMenuDate: ""\d\d\.\d\d\.\d{4}\\n\d\d:\d\d:\d\d""", screens[0]);
                Assert.Contains("scene: Cellar (row 25)", screens[1]);
                // 100 frames after the load the save point's script still runs as a cutscene; 100
                // frames more and it has ended.
                Assert.Contains("state: Cutscene (overall Normal)", screens[1]);
                // the save point's script: the book is in the inventory and the loan's variable is 1
                Assert.Contains("\"Du hast das Buch dabei. \"", screens[1]);
                Assert.Contains("\"Die Ausleihe ist vermerkt. \"", screens[2]);
                Assert.Contains("state: Normal (overall Normal)", screens[2]);
            });
        }

        [Fact]
        public void TheSceneStackComesBackInItsOrder()
        {
            Game.InFolder(data =>
            {
                // Library -> ReadingRoom -> Library: the stack holds Library, then ReadingRoom on top
                Game.RunIn(data, Library, "clickon ReadingRoomDoor", "frames 150", "clickon Window", "frames 150", SaveNew);
                // Loading restores the Library; GoBack must then take the ReadingRoom from the top
                // of the restored stack.
                string loaded = Game.RunIn(data, Library, OpenLoad, "clickon SaveSlot0", "frames 150", "screen", "clickon GoBack", "frames 150", "screen");
                string[] screens = Game.Screens(loaded);
                Assert.Contains("scene: Library (row 90)", screens[0]);
                Assert.Contains("scene: ReadingRoom (row 113)", screens[1]);
            });
        }

        [Fact]
        public void TheAutoSaveAndTheQuickSaveRoundTrip()
        {
            // the Hourglass saves automatically before the loan, the Mirror rewinds: the thanks option is hidden again
            string auto = Game.Run(Library, "clickon Hourglass", "frames 20", BorrowTheBook, OpenLoad,
                "mouseon SaveSlot10", "frames 2", "screen", "key Escape", "frames 2", "key Escape", "frames 2", "clickon Mirror", "frames 200", "screen", "clickon Librarian", "frames 150", "screen");
            string[] screens = Game.Screens(auto);
            Assert.Contains("text AutoSaveHeader: \"Automatisch gespeichert:\"", screens[0]);
            Assert.Contains("text SaveSlotText(Clone): \"Die Bibliothek\"", screens[0]);
            Assert.Contains("picture SaveMenuPicture:", screens[0]);
            Assert.Contains("scene: Library", screens[1]);
            Assert.Contains("\"Darf ich ein Buch ausleihen?\"", screens[2]);
            // The thanks only shows after the loan, so its absence proves the state went back to
            // before it.
            Assert.DoesNotContain("Danke für das Buch!", screens[2]);

            // F4 keeps a copy of the screenplay's state, F9 brings it back
            string quick = Game.Run(Library, "key F4", "frames 5", "screen", "frames 100", BorrowTheBook,
                "key F9", "frames 5", "screen", "frames 250", "clickon Librarian", "frames 150", "screen");
            screens = Game.Screens(quick);
            Assert.Contains("text BlendText: \"Gespeichert\"", screens[0]);
            Assert.Contains("text BlendText: \"Geladen\"", screens[1]);
            Assert.Contains("\"Darf ich ein Buch ausleihen?\"", screens[2]);
            // As with the autosave: no thanks, so F9 brought back the state from before the loan.
            Assert.DoesNotContain("Danke für das Buch!", screens[2]);
        }

        [Fact]
        public void TheScriptDeletesTheSavesAndBackspaceInAReleaseKeepsThem()
        {
            Game.InFolder(data =>
            {
                string game = Path.Combine(data, "SampleGame");
                // the sample is a Release: Backspace, the developers' delete key, deletes nothing
                string kept = Game.RunIn(data, Library, "clickon Hourglass", "frames 20", SaveNew,
                    "key Backspace", "frames 2", OpenLoad, "screen");
                Assert.Contains("SaveSlotText", Game.LastScreen(kept));
                Assert.Contains("AutoSaveHeader", Game.LastScreen(kept));
                // Two files: the Hourglass's autosave and the save in slot 0; Backspace removed
                // neither.
                Assert.Equal(2, Directory.GetFiles(Path.Combine(game, "SaveGames")).Length);
                // A third run in the same folder: the Shredder's script deletes the saves on disk,
                // screenshots included.
                Game.RunIn(data, Library, "clickon ReadingRoomDoor", "frames 150", "clickon Shredder", "frames 10");
                Assert.Empty(Directory.GetFiles(Path.Combine(game, "SaveGames")));
                Assert.Empty(Directory.GetFiles(Path.Combine(game, "Images", "SaveSlots")));
            });
        }

        [Fact]
        public void ATextScalesWithItsReferenceObjectWhicheverStartsFirst()
        {
            // the text starts before its frame: both scale to the screen's 720 rows (a 32 font becomes 30)
            string output = Game.Run("frames 60", "new Label 0.5 0.5 1", "add Label GUIText", "set Label GUIText.text Hallo", "set Label GUIText.fontSize 32",
                "add Label GUI_SaP_Text", "new Frame 0.5 0.5 1", "add Frame GUITexture", "add Frame GUI_SaP_ObjRelative",
                "set Label GUI_SaP_Text.referenceObject Frame", "frames 2", "screen");
            Assert.Contains("text Label: \"Hallo\" at (677.5, 342)", Game.LastScreen(output));
        }
    }
}
