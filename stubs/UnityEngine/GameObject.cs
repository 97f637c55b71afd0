// Stand-in for Unity's UnityEngine.GameObject: active state, tag, layer, components by type and name, Find.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool persistent;
        internal int sceneHandle;
        string tagValue = "Untagged";
        Transform transformValue;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, (Type[])null) { }

        public GameObject(string name, params Type[] components)
        {
            objectName = name ?? "";
            sceneHandle = PlayerLoop.ActiveSceneHandle;
            PlayerLoop.Register(this);
            transformValue = (Transform)AddComponentInternal(typeof(Transform));
            if (components != null) foreach (Type t in components) AddComponent(t);
        }

        // for Cloner and RectTransform: a game object whose transform is of the given type
        internal GameObject(string name, Type transformType)
        {
            objectName = name ?? "";
            sceneHandle = PlayerLoop.ActiveSceneHandle;
            PlayerLoop.Register(this);
            transformValue = (Transform)AddComponentInternal(transformType);
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        /// <summary>
        /// Any non-empty tag is accepted here, and null or empty becomes "Untagged"; Unity throws
        /// when the tag is not defined in its tag manager.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformValue; t != null; t = t.parentValue)
                    if (!t.gameObject.activeSelfValue) return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            List<Behaviour> before = PlayerLoop.ActiveBehavioursIn(this);
            activeSelfValue = value;
            PlayerLoop.ActiveStateChanged(this, before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
                return componentType == typeof(Transform) || componentType.IsInstanceOfType(transformValue) ? null : ReplaceTransform(componentType);
            Component c = AddComponentInternal(componentType);
            PlayerLoop.ComponentAdded(c);
            return c;
        }

        // adding a RectTransform turns the Transform into one, in place in the hierarchy, as in Unity
        Transform ReplaceTransform(Type type)
        {
            Transform old = transformValue, t = (Transform)AddComponentInternal(type);
            components.Remove(t);
            components[components.IndexOf(old)] = t;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = t;
            foreach (Transform child in old.children) { child.parentValue = t; t.children.Add(child); }
            old.destroyed = true;
            return transformValue = t;
        }

        internal Component AddComponentInternal(Type type)
        {
            Component c = Component.Create(type, this);
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c); }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        }

        public T[] GetComponentsInChildren<T>() { return transform.AllInChildren<T>(); }
        public Component[] GetComponentsInChildren(Type type) { return transform.AllInChildren(type); }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject go in PlayerLoop.AllGameObjects())
                {
                    if (go.name != parts[0] || !go.activeInHierarchy) continue;
                    if (rooted && go.transform.parent != null) continue;
                    Transform t = go.transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (GameObject go in PlayerLoop.AllGameObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag here simply matches nothing and gives null; Unity throws for a tag that
        /// is not defined. FindGameObjectsWithTag below behaves the same way here.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in PlayerLoop.AllGameObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.AllGameObjects())
                if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }

        /// <summary>
        /// Each primitive here gets only a MeshRenderer, plus a SphereCollider for a sphere and a
        /// BoxCollider for every other type. Unity also adds a MeshFilter with the mesh, and a
        /// CapsuleCollider for capsules and cylinders and a MeshCollider for planes and quads.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
