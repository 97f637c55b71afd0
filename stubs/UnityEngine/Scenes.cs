// Stand-in for Unity's scene loading: SceneManager.LoadSceneAsync unloads the objects of the current scene
// (all but DontDestroyOnLoad ones) at the end of the frame, lets the host build the new scene's objects
// (StandIn.SceneLoading.Builder; scene files are not written) and then sends OnLevelWasLoaded.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) { return SceneLoading.Request(sceneName); }
    }
}

namespace StandIn
{
    public static class SceneLoading
    {
        // the host builds a scene's objects, by the scene's name
        public static Action<string> Builder;
        public static string ActiveScene { get; private set; } = "";
        public static readonly List<string> BuildOrder = new List<string>();

        static readonly List<(string name, AsyncOperation op)> requests = new List<(string, AsyncOperation)>();

        internal static AsyncOperation Request(string name)
        {
            AsyncOperation op = new AsyncOperation();
            requests.Add((name, op));
            return op;
        }

        // loads a scene now, as the first scene of a player is
        public static void Load(string name)
        {
            PlayerLoop.UnloadSceneObjects();
            PlayerLoop.ActiveSceneHandle++;
            ActiveScene = name;
            if (!BuildOrder.Contains(name)) BuildOrder.Add(name);
            Builder?.Invoke(name);
            PlayerLoop.SendToAll("OnLevelWasLoaded", BuildOrder.IndexOf(name));
        }

        internal static void Run()
        {
            if (requests.Count == 0) return;
            (string name, AsyncOperation op) = requests[0];
            requests.RemoveAt(0);
            Load(name);
            op.isDone = true;
        }
    }
}
