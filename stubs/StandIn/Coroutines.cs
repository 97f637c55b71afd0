// Part of the Unity stand-in: runs coroutines as the engine does, resuming each after Update, after
// FixedUpdate or at the end of the frame, according to what it yielded.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    /// <summary>
    /// Keeps every started coroutine in one list. Each step runs the routine to its next yield and
    /// records what it waits for, and the three phase calls resume only those whose wait is met. A
    /// coroutine ends when its routine finishes or throws (the exception is logged), when its owner
    /// is gone or inactive, or when Stop matches its handle, routine or method name.
    /// </summary>
    public static class Coroutines
    {
        enum Wait { Frame, Seconds, Fixed, EndOfFrame, Other }

        class Running
        {
            public Coroutine handle;
            public Wait wait;
            public float until;
            public int frame;
        }

        static readonly List<Running> running = new List<Running>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            Running r = new Running { handle = c };
            running.Add(r);
            Step(r);
            return c;
        }

        static void Step(Running r)
        {
            Coroutine c = r.handle;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Messages.LogException(e); more = false; }
            if (!more) { Finish(r); return; }
            object y = c.routine.Current;
            r.frame = PlayerLoop.FrameCount;
            c.waitingFor = null;
            c.waitingOn = null;
            if (y is WaitForSeconds w) { r.wait = Wait.Seconds; r.until = PlayerLoop.GameTime + w.seconds; }
            else if (y is WaitForFixedUpdate) r.wait = Wait.Fixed;
            else if (y is WaitForEndOfFrame) r.wait = Wait.EndOfFrame;
            else if (y is Coroutine other) { r.wait = Wait.Other; c.waitingFor = other; }
            else if (y is IEnumerator nested) { r.wait = Wait.Other; c.waitingFor = Start(c.owner, nested, null); }
            else if (y is AsyncOperation || y is WWW) { r.wait = Wait.Other; c.waitingOn = y; }
            else r.wait = Wait.Frame;
        }

        static void Finish(Running r)
        {
            r.handle.done = true;
            running.Remove(r);
        }

        static bool Ready(Running r, Wait phase)
        {
            Coroutine c = r.handle;
            switch (r.wait)
            {
                case Wait.Frame: return phase == Wait.Frame && PlayerLoop.FrameCount > r.frame;
                case Wait.Seconds: return phase == Wait.Frame && PlayerLoop.GameTime >= r.until - 1e-5f;
                case Wait.Fixed: return phase == Wait.Fixed;
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
                default:
                    if (phase != Wait.Frame) return false;
                    if (c.waitingFor != null) return c.waitingFor.done;
                    if (c.waitingOn is AsyncOperation op) return op.isDone;
                    if (c.waitingOn is WWW www) return www.isDone;
                    return true;
            }
        }

        static void Resume(Wait phase)
        {
            foreach (Running r in running.ToArray())
            {
                if (!running.Contains(r)) continue;
                MonoBehaviour owner = r.handle.owner;
                if (owner == null || !owner.gameObject.activeInHierarchy) { Finish(r); continue; }
                if (Ready(r, phase)) Step(r);
            }
        }

        internal static void AfterUpdate() { Resume(Wait.Frame); }
        internal static void AfterFixedUpdate() { Resume(Wait.Fixed); }
        internal static void EndOfFrame() { Resume(Wait.EndOfFrame); }

        internal static void Stop(MonoBehaviour owner, object which)
        {
            foreach (Running r in running.ToArray())
            {
                Coroutine c = r.handle;
                if (c.owner != owner) continue;
                if (which == null || which == c || which == c.routine || (which is string s && s == c.methodName)) Finish(r);
            }
        }

        internal static void StopAll(MonoBehaviour owner) { Stop(owner, null); }
    }
}
