// Part of the Unity stand-in: Object.Instantiate. A game object is cloned with its children and components;
// serialized field values are copied and references into the clone point at the cloned parts; the clone's
// behaviours then wake up (Awake, OnEnable) as Unity's do.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    // an engine component whose state refers into its hierarchy in a way the field copy can't follow
    // (listeners wired to the prefab's components): it points them at the clones, as Unity does
    interface ICloned { void Cloned(Dictionary<Object, Object> map); }

    static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyEngineState(original, copy);
                Serializer.CopyFields(original, copy, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(go, map);
            clone.name = go.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                CopyEngineState(from, pair.Value);
                Serializer.CopyFields(from, pair.Value, map);
                if (from is Behaviour b) ((Behaviour)pair.Value).enabledValue = b.enabledValue;
                if (pair.Value is ICloned c) c.Cloned(map);
            }
            Transform t = clone.transform;
            if (parent != null) t.SetParent(parent, false);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) PlayerLoop.ComponentAdded(c);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject from, Dictionary<Object, Object> map)
        {
            GameObject to = new GameObject(from.name, from.transform.GetType());
            to.activeSelfValue = from.activeSelfValue;
            to.layer = from.layer;
            to.tag = from.tag;
            map[from] = to;
            map[from.transform] = to.transform;
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localRotation = from.transform.localRotation;
            to.transform.localScale = from.transform.localScale;
            CopyEngineState(from.transform, to.transform);
            foreach (Component c in from.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = to.AddComponentInternal(c.GetType());
                map[c] = copy;
            }
            foreach (Transform child in from.transform.children)
            {
                GameObject childClone = CloneTree(child.gameObject, map);
                childClone.transform.parentValue = to.transform;
                to.transform.children.Add(childClone.transform);
            }
            return to;
        }

        // the stand-in's own components keep their state in fields of the stand-in's types: copy those
        static void CopyEngineState(Object from, Object to)
        {
            for (Type t = from.GetType(); t != null && t.Assembly == typeof(Object).Assembly && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(Object) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    object v = f.GetValue(from);
                    if (v is Array a) v = a.Clone();
                    f.SetValue(to, v);
                }
        }
    }
}
