using System;
using System.IO;
using Xunit;

namespace Tests
{
    // Save games (issue 9): the save menu of the in-game menu, loading after a restart (the save point's script, row 102,
    // tells the book and the loan), the scene stack (Library <-> ReadingRoom, rows 111-114), the autosave (Hourglass,
    // Mirror), the quick save (F4/F9) and the deletes (Backspace, the Shredder's system(deleteSaveGames)).
    public class SaveTests
    {
        static readonly string[] Menu = { "frames 60", "clickon LibraryButton", "frames 150" };
        static readonly string[] BorrowTheBook = { "clickon Librarian", "frames 150", "clickon AskBook", "frames 150", "clickon Goodbye", "frames 100" };
        static readonly string[] SaveNew = { "key Escape", "frames 2", "clickon InGameMenuSave", "frames 2", "clickon SaveSlot0", "frames 5", "key Escape", "frames 2", "key Escape", "frames 2" };
        static readonly string[] OpenLoad = { "key Escape", "frames 2", "clickon InGameMenuLoad", "frames 2" };

        static string[] Join(params string[][] parts)
        {
            var all = new System.Collections.Generic.List<string>();
            foreach (string[] part in parts) all.AddRange(part);
            return all.ToArray();
        }

        static string Folder()
        {
            return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void ATestSavesAndLoadsThroughThePlayerLoop()
        {
            string data = Folder();
            try
            {
                string saved = Game.RunIn(data, Join(Menu, BorrowTheBook, new[] { "clickon CellarStairs", "frames 150", "screen" }, SaveNew));
                Assert.Contains("scene: Cellar", Game.LastScreen(saved));
                // every file in the data folder: the options, the save and its screenshot
                string game = Path.Combine(data, "SampleGame");
                Assert.True(File.Exists(Path.Combine(game, "Options.txt")));
                Assert.Single(Directory.GetFiles(Path.Combine(game, "SaveGames"), "saveGame_LH2_*.txt"));
                Assert.Single(Directory.GetFiles(Path.Combine(game, "Images", "SaveSlots"), "saveGame_LH2_*.png"));

                // a new start: the load menu lists the save; the chosen slot shows its date and screenshot; it loads the Cellar
                string loaded = Game.RunIn(data, Join(Menu, OpenLoad, new[] { "mouseon SaveSlot0", "frames 2", "screen", "click", "frames 100", "screen", "frames 100", "screen" }));
                string[] screens = DialogTests.Screens(loaded);
                Assert.Contains("text SaveSlotText(Clone): \"Der Keller\"", screens[1]);
                Assert.Contains("picture SaveMenuPicture:", screens[1]);
                Assert.Matches(@"text SaveMenuDate: ""\d\d\.\d\d\.\d{4}\\n\d\d:\d\d:\d\d""", screens[1]);
                Assert.Contains("scene: Cellar (row 25)", screens[2]);
                Assert.Contains("state: Cutscene (overall Normal)", screens[2]);
                // the save point's script: the book is in the inventory and the loan's variable is 1
                Assert.Contains("\"Du hast das Buch dabei. \"", screens[2]);
                Assert.Contains("\"Die Ausleihe ist vermerkt. \"", screens[3]);
                Assert.Contains("state: Normal (overall Normal)", screens[3]);
            }
            finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
        }

        [Fact]
        public void TheSceneStackComesBackInItsOrder()
        {
            string data = Folder();
            try
            {
                // Library -> ReadingRoom -> Library: the stack holds Library, then ReadingRoom on top
                Game.RunIn(data, Join(Menu, new[] { "clickon ReadingRoomDoor", "frames 150", "clickon Window", "frames 150" }, SaveNew));
                string loaded = Game.RunIn(data, Join(Menu, OpenLoad, new[] { "clickon SaveSlot0", "frames 150", "screen", "clickon GoBack", "frames 150", "screen" }));
                string[] screens = DialogTests.Screens(loaded);
                Assert.Contains("scene: Library (row 90)", screens[1]);
                Assert.Contains("scene: ReadingRoom (row 113)", screens[2]);
            }
            finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
        }

        [Fact]
        public void TheAutoSaveAndTheQuickSaveRoundTrip()
        {
            // the Hourglass saves automatically before the loan, the Mirror rewinds: the thanks option is hidden again
            string auto = Game.Run(Join(Menu, new[] { "clickon Hourglass", "frames 20" }, BorrowTheBook, OpenLoad,
                new[] { "mouseon SaveSlot10", "frames 2", "screen", "key Escape", "frames 2", "key Escape", "frames 2", "clickon Mirror", "frames 200", "screen", "clickon Librarian", "frames 150", "screen" }));
            string[] screens = DialogTests.Screens(auto);
            Assert.Contains("text AutoSaveHeader: \"Automatisch gespeichert:\"", screens[1]);
            Assert.Contains("text SaveSlotText(Clone): \"Die Bibliothek\"", screens[1]);
            Assert.Contains("picture SaveMenuPicture:", screens[1]);
            Assert.Contains("scene: Library", screens[2]);
            Assert.Contains("\"Darf ich ein Buch ausleihen?\"", screens[3]);
            Assert.DoesNotContain("Danke für das Buch!", screens[3]);

            // F4 keeps a copy of the screenplay's state, F9 brings it back
            string quick = Game.Run(Join(Menu, new[] { "key F4", "frames 5", "screen", "frames 100" }, BorrowTheBook,
                new[] { "key F9", "frames 5", "screen", "frames 250", "clickon Librarian", "frames 150", "screen" }));
            screens = DialogTests.Screens(quick);
            Assert.Contains("text BlendText: \"Gespeichert\"", screens[1]);
            Assert.Contains("text BlendText: \"Geladen\"", screens[2]);
            Assert.Contains("\"Darf ich ein Buch ausleihen?\"", screens[3]);
            Assert.DoesNotContain("Danke für das Buch!", screens[3]);
        }

        [Fact]
        public void BackspaceAndTheScriptDeleteTheSaves()
        {
            string data = Folder();
            try
            {
                string game = Path.Combine(data, "SampleGame");
                string keyDeleted = Game.RunIn(data, Join(Menu, new[] { "clickon Hourglass", "frames 20" }, SaveNew,
                    new[] { "key Backspace", "frames 2" }, OpenLoad, new[] { "screen" }));
                Assert.DoesNotContain("SaveSlotText", Game.LastScreen(keyDeleted));
                Assert.DoesNotContain("AutoSaveHeader", Game.LastScreen(keyDeleted));
                Assert.Empty(Directory.GetFiles(Path.Combine(game, "SaveGames")));
                Assert.Empty(Directory.GetFiles(Path.Combine(game, "Images", "SaveSlots")));

                Game.RunIn(data, Join(Menu, SaveNew));
                Assert.Single(Directory.GetFiles(Path.Combine(game, "SaveGames")));
                Game.RunIn(data, Join(Menu, new[] { "clickon ReadingRoomDoor", "frames 150", "clickon Shredder", "frames 10" }));
                Assert.Empty(Directory.GetFiles(Path.Combine(game, "SaveGames")));
                Assert.Empty(Directory.GetFiles(Path.Combine(game, "Images", "SaveSlots")));
            }
            finally { if (Directory.Exists(data)) Directory.Delete(data, true); }
        }
    }
}
