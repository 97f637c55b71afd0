// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: lookups, enabled, coroutines, print.
using System;
using System.Collections;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] static GameObject owner;
        internal bool awoken, started, onEnableCalled;
        GameObject gameObjectValue;

        protected Component() { gameObjectValue = owner; }

        internal static Component Create(Type type, GameObject go)
        {
            GameObject previous = owner;
            owner = go;
            try
            {
                Component c = (Component)Activator.CreateInstance(type, true);
                c.gameObjectValue = go;
                Serializer.FillDefaults(c);
                return c;
            }
            finally { owner = previous; }
        }

        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        public override string name { get { return gameObjectValue.name; } set { gameObjectValue.name = value; } }
        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return transform.AllInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                PlayerLoop.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            if (m == null) throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started!");
            object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return result is IEnumerator e ? Coroutines.Start(this, e, methodName) : null;
        }

        public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        internal Coroutine waitingFor;
        internal object waitingOn;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
