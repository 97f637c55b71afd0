// Part of the Unity stand-in: finds and sends Unity's messages (Awake, Update, OnMouseUp, ...) by reflection,
// private and inherited ones too, as the engine does; an exception in a message is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // the most derived method of that name, as Unity calls only that one
        public static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (found == null || m.GetParameters().Length < found.GetParameters().Length))
                        found = m;
                if (found != null) break;
            }
            cache[(type, name)] = found;
            return found;
        }

        // sends the message; returns false when the component has no such method
        public static bool Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return false;
            int n = m.GetParameters().Length;
            object[] pass = n == 0 ? null : new object[n];
            for (int i = 0; i < n && args != null && i < args.Length; i++) pass[i] = args[i];
            try
            {
                object result = m.Invoke(c, pass);
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            return true;
        }

        public static void LogException(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
            int shown = 0;
            foreach (string line in (e.StackTrace ?? "").Split('\n'))
                if (!line.Contains(" System.") && shown++ < 6) Console.WriteLine(line.TrimEnd());
        }
    }
}
