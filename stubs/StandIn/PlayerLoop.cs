// Part of the Unity stand-in: the player loop. Each frame: Start for new behaviours, FixedUpdate and the
// triggers, the mouse messages, Update, Invoke and coroutines, scene loads, LateUpdate, OnGUI, the end of
// the frame and the deferred Destroy. Time advances by a fixed step, so runs repeat exactly. The host and
// the tests drive frames through Frame().
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    // an engine component that moves on by itself each frame, after Update (sounds, animations, agents)
    interface ITick { void Tick(); }

    // an engine behaviour that Unity tells when it starts or stops being live (enabled and active), as
    // MonoBehaviours get OnEnable / OnDisable (a sound that plays on awake, an agent that drops its path)
    interface ILive { void LiveChanged(bool live); }

    public static class PlayerLoop
    {
        public const float FrameStep = 0.02f;

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<(Object target, float time)> pendingDestroy = new List<(Object, float)>();
        static float fixedAccumulator;

        public static int FrameCount { get; private set; }
        public static float GameTime { get; private set; }
        internal static bool InFixedUpdate;

        // scene handles: 0 is the DontDestroyOnLoad scene
        internal static int ActiveSceneHandle = 1;

        internal static void Register(GameObject go) { gameObjects.Add(go); }

        public static IEnumerable<GameObject> AllGameObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.destroyed) yield return go;
        }

        // whether an object goes with the scene (its root is not kept by DontDestroyOnLoad)
        public static bool OfScene(GameObject go) { return !go.transform.root.gameObject.persistent; }

        public static IEnumerable<MonoBehaviour> AllBehaviours()
        {
            foreach (GameObject go in AllGameObjects())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
        }

        // ---- lifecycle ----

        static bool Live(Behaviour b) { return !b.destroyed && b.enabledValue && b.gameObject.activeInHierarchy; }

        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.activeInHierarchy) return;
            Wake(c);
        }

        static void Wake(Component c)
        {
            UpdateLive(c);
            if (!(c is MonoBehaviour mb) || mb.awoken) return;
            mb.awoken = true;
            Messages.Send(mb, "Awake");
            if (Live(mb) && !mb.onEnableCalled) { mb.onEnableCalled = true; Messages.Send(mb, "OnEnable"); }
        }

        internal static List<Behaviour> ActiveBehavioursIn(GameObject go)
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (Component c in go.transform.AllInChildren(typeof(Behaviour), true))
                if (c is MonoBehaviour mb && mb.onEnableCalled) list.Add(mb);
            return list;
        }

        internal static void ActiveStateChanged(GameObject go, List<Behaviour> before)
        {
            Component[] all = go.transform.AllInChildren(typeof(MonoBehaviour), true);
            foreach (Behaviour b in before)
                if (!Live(b) && b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    Messages.Send(b, "OnDisable");
                }
            foreach (Component c in go.transform.AllInChildren(typeof(ILive), true)) UpdateLive(c);
            foreach (Component c in all)
            {
                MonoBehaviour mb = (MonoBehaviour)c;
                if (!mb.gameObject.activeInHierarchy) { Coroutines.StopAll(mb); continue; }
                if (!mb.awoken) { Wake(mb); continue; }
                if (Live(mb) && !mb.onEnableCalled) { mb.onEnableCalled = true; Messages.Send(mb, "OnEnable"); }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            UpdateLive(b);
            if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledValue && !mb.onEnableCalled) { mb.onEnableCalled = true; Messages.Send(mb, "OnEnable"); }
            else if (!mb.enabledValue && mb.onEnableCalled) { mb.onEnableCalled = false; Messages.Send(mb, "OnDisable"); }
        }

        static void UpdateLive(Component c)
        {
            if (!(c is ILive l) || c.destroyed) return;
            bool live = Live((Behaviour)c);
            if (live == c.onEnableCalled) return;
            c.onEnableCalled = live;
            l.LiveChanged(live);
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            pendingDestroy.Add((target, GameTime + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                go.transform.destroyed = true;
                go.destroyed = true;
                gameObjects.Remove(go);
                return;
            }
            if (target is Transform t) { DestroyNow(t.gameObject); return; }
            if (target is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Messages.Send(mb, "OnDisable"); }
                    if (mb.awoken) Messages.Send(mb, "OnDestroy");
                    Coroutines.StopAll(mb);
                }
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                return;
            }
            target.destroyed = true;
        }

        // ---- scenes ----

        internal static void UnloadSceneObjects()
        {
            foreach (GameObject go in AllGameObjects())
                if (go.transform.parentValue == null && !go.persistent) DestroyNow(go);
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in AllBehaviours())
                if (Live(mb)) Messages.Send(mb, message, args);
        }

        // ---- the frame ----

        public static void Frame()
        {
            FrameCount++;
            // A frame always adds FrameStep of game time, scaled by timeScale, where Unity
            // measures the real time between frames; with a timeScale of 0, GameTime stays put and
            // the fixed loop below does not run.
            GameTime += FrameStep * Time.timeScale;

            RunStarts();

            fixedAccumulator += FrameStep * Time.timeScale;
            // Unity also limits the fixed steps in one frame by Time.maximumDeltaTime; here the
            // loop runs as long as the accumulator holds a whole fixed step, less a small
            // tolerance for float drift.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                InFixedUpdate = true;
                SendToStarted("FixedUpdate");
                Physics.CheckTriggers();
                InFixedUpdate = false;
                Coroutines.AfterFixedUpdate();
            }

            MouseEvents.Process();
            SendToStarted("Update");
            Coroutines.AfterUpdate();
            foreach (GameObject go in AllGameObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is ITick t && !c.destroyed && (!(c is Behaviour b) || b.enabledValue)) t.Tick();
            SceneLoading.Run();
            RunStarts();
            SendToStarted("LateUpdate");

            GUI.BeginFrame();
            // OnGUI is sent once per frame here, where Unity calls it several times a frame, once
            // for each GUI event such as layout, repaint and input.
            SendToStarted("OnGUI");
            Coroutines.EndOfFrame();

            foreach (var pending in pendingDestroy.ToArray())
                if (pending.time <= GameTime + 1e-6f)
                {
                    pendingDestroy.Remove(pending);
                    if (!pending.target.destroyed) DestroyNow(pending.target);
                }
            Input.EndFrame();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (MonoBehaviour mb in AllBehaviours())
                    if (mb.awoken && !mb.started && Live(mb))
                    {
                        mb.started = true;
                        any = true;
                        Messages.Send(mb, "Start");
                    }
            }
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in AllBehaviours())
                if (mb.started && Live(mb)) Messages.Send(mb, message);
        }
    }
}
