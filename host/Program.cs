// The host: plays Unity's part for the game's scripts. It points the stand-in at Resources/ and at the data
// folder, creates the GameInitialize object, then reads input lines (from the files named as arguments, or
// from standard input) and runs the player loop as they say. See README.md for the lines.
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using StandIn;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // the data folder is GAME_DATA, else "data" below the working directory; a later
            // --data wins
            string data = Environment.GetEnvironmentVariable("GAME_DATA") ?? "data";
            TextReader input = Console.In;
            for (int i = 0; i < args.Length; i++)
            {
                // any other argument is an input file; files join in argument order with a newline
                // between, and the first one replaces standard input
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else input = new StringReader((input == Console.In ? "" : input.ReadToEnd() + "\n") + File.ReadAllText(args[i]));
            }
            Start(data);
            Commands commands = new Commands();
            string line;
            while ((line = input.ReadLine()) != null)
                if (!commands.Run(line)) break;
            return 0;
        }

        // everything the game writes goes below the data folder: persistentDataPath, the player's
        // <folder>/<name>_Data dataPath (whose parent holds Documents/ExternResources) and the Documents folder
        public static void Start(string data)
        {
            // invariant culture, so numbers parse and print with a dot on any machine, on this
            // thread and on later ones
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // forward slashes only, since LoadScreenplay cuts dataPath at its last '/'
            data = Path.GetFullPath(data).Replace('\\', '/');
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", data);
            Application.persistentDataPath = data;
            Application.dataPath = data + "/Game_Data";
            string home = AppContext.BaseDirectory;
            Resources.root = Path.Combine(home, "Resources");
            Application.streamingAssetsPath = Path.Combine(home, "StreamingAssets");
            SceneLoading.Builder = name => { Placeholders.Build(name); Commands.Replay(name); };
            // its Awake runs here and already reads the screenplay through dataPath, so the paths
            // above come first
            new GameObject("GameInitialize").AddComponent<GameInitialize>();
        }
    }
}
