// Part of the Unity stand-in: what Unity's serializer does to a new component or asset, to a clone, and to a
// value set by its path (as the inspector and an asset file give them). Serialized fields are the public
// instance fields of a serializable type. A new component gets empty arrays, Lists, strings and [Serializable]
// class instances in place of null, as the inspector leaves them; Instantiate copies serialized fields, deep
// for arrays, Lists and [Serializable] classes, and points references into the cloned hierarchy at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Serializer
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    if (f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
            return IsSerializableClass(t);
        }

        static bool IsSerializableClass(Type t)
        {
            return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        // a new instance of a serializable class, through its parameterless constructor where it has one,
        // else without a constructor, as Unity's serializer makes them
        public static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            object o = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            FillDefaults(o);
            return o;
        }

        public static void FillDefaults(object target) { FillDefaults(target, 0); }

        static void FillDefaults(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType) value = Activator.CreateInstance(t);
                    else if (!t.IsValueType && IsSerializableClass(t)) value = New(t);
                    if (value != null) f.SetValue(target, value);
                }
                if (value != null && IsSerializableClass(t)) FillDefaults(value, depth + 1);
                if (value is IList items && !(value is string))
                    foreach (object item in items) if (item != null && IsSerializableClass(item.GetType())) FillDefaults(item, depth + 1);
            }
        }

        // copies the serialized fields of one component or asset onto its clone, through the map of cloned objects
        public static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || depth > 7) return value;
            if (value is Object o) return map != null && map.TryGetValue(o, out Object clone) ? clone : o;
            Type t = value.GetType();
            if (t.IsArray)
            {
                Array src = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) copy.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (!t.IsValueType && IsSerializableClass(t))
            {
                object copy = New(t);
                foreach (FieldInfo f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }

        // sets a field or property by its path ("a.b[2].c"), as the inspector and an asset file give values: arrays and
        // lists grow as needed, missing objects on the way are made with the serializer's defaults
        public static void SetPath(object target, string path, string value, Func<string, Type, object> parse)
        {
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                int index = -1, bracket = part.IndexOf('[');
                if (bracket >= 0)
                {
                    index = int.Parse(part.Substring(bracket + 1, part.IndexOf(']') - bracket - 1));
                    part = part.Substring(0, bracket);
                }
                bool last = i == parts.Length - 1;
                Type type = MemberType(target, part);
                if (index < 0)
                {
                    if (last) { SetMember(target, part, parse(value, type)); return; }
                    object next = GetMember(target, part);
                    if (next == null) { next = NewValue(type); SetMember(target, part, next); }
                    if (type.IsValueType) throw new ArgumentException("can't set inside the value " + part + "; set it whole");
                    target = next;
                    continue;
                }
                IList list = (IList)GetMember(target, part);
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                if (type.IsArray && (list == null || list.Count <= index))
                {
                    Array grown = Array.CreateInstance(element, index + 1);
                    if (list != null) Array.Copy((Array)list, grown, list.Count);
                    SetMember(target, part, grown);
                    list = grown;
                }
                else if (list == null) { list = (IList)Activator.CreateInstance(type); SetMember(target, part, list); }
                while (list.Count <= index) list.Add(element.IsValueType ? Activator.CreateInstance(element) : null);
                if (last) { list[index] = parse(value, element); return; }
                if (list[index] == null) list[index] = NewValue(element);
                target = list[index];
            }
        }

        // a new element or member object as the inspector makes it: with the serializer's defaults (empty strings, arrays, ...)
        static object NewValue(Type type)
        {
            object value = New(type);
            if (!type.IsValueType) FillDefaults(value);
            return value;
        }

        static Type MemberType(object target, string name)
        {
            Type t = target.GetType();
            FieldInfo f = t.GetField(name, All);
            if (f != null) return f.FieldType;
            PropertyInfo p = t.GetProperty(name, All);
            if (p != null) return p.PropertyType;
            throw new MissingMemberException(t.Name + " has no field or property '" + name + "'");
        }

        static object GetMember(object target, string name)
        {
            FieldInfo f = target.GetType().GetField(name, All);
            return f != null ? f.GetValue(target) : target.GetType().GetProperty(name, All).GetValue(target);
        }

        static void SetMember(object target, string name, object value)
        {
            FieldInfo f = target.GetType().GetField(name, All);
            if (f != null) f.SetValue(target, value);
            else target.GetType().GetProperty(name, All).SetValue(target, value);
        }
    }
}
