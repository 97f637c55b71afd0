// Stand-in for Unity's assets and Resources: Resources.Load reads the Resources folder that the host names
// (Unity's Assets/Resources): text files as TextAsset, PNG as Texture2D or Sprite, WAV as AudioClip (its
// length from the header), and "*.asset" files as ScriptableObjects. An asset file is plain text: a line
// "script: TypeName", then "field: value" lines, where a field may be a path such as "list[0].name".
// A missing asset is null, as in Unity. WWW reads file: URLs (a relative one from the streaming assets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Calls no Awake or OnEnable on the new object, which Unity's CreateInstance does; only
        /// the serializer's defaults are filled in.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(o);
            return o;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public static class Resources
    {
        // set by the host
        public static string root = "Resources";

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        // one of Unity's built-in assets ("Quad.fbx", a primitive's mesh): a blank asset of its name
        public static T GetBuiltinResource<T>(string path) where T : Object, new() { return new T { name = Path.GetFileNameWithoutExtension(path) }; }

        /// <summary>
        /// Gives at most the single asset at exactly this path, found as Load&lt;T&gt; finds it, or
        /// else an empty array; Unity's Resources.LoadAll also loads every asset inside a folder at
        /// that path.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            T one = Load<T>(path);
            return one == null ? new T[0] : new[] { one };
        }

        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != name) continue;
                Object asset = Read(file, type);
                if (asset != null && type.IsInstanceOfType(asset)) { asset.name = name; return asset; }
            }
            return null;
        }

        static Object Read(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            byte[] data = File.ReadAllBytes(file);
            switch (ext)
            {
                case ".png":
                case ".jpg":
                    Texture2D tex = new Texture2D(1, 1);
                    tex.LoadImage(data);
                    if (type == typeof(Sprite)) return new Sprite { rect = new Rect(0, 0, tex.width, tex.height) };
                    return tex;
                case ".wav":
                    return new AudioClip { length = WavLength(data) };
                case ".asset":
                    return ReadAsset(Encoding.UTF8.GetString(data));
                default:
                    return new TextAsset(data);
            }
        }

        static float WavLength(byte[] data)
        {
            if (data.Length < 44) return 0f;
            int byteRate = BitConverter.ToInt32(data, 28);
            for (int i = 12; i + 8 <= data.Length;)
            {
                string id = Encoding.ASCII.GetString(data, i, 4);
                int size = BitConverter.ToInt32(data, i + 4);
                if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
                i += 8 + size;
            }
            return 0f;
        }

        static ScriptableObject ReadAsset(string text)
        {
            ScriptableObject asset = null;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int colon = line.IndexOf(':');
                if (colon < 0 || line.TrimStart().StartsWith("#")) continue;
                string key = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim();
                if (key == "script") asset = ScriptableObject.CreateInstance(FindType(value));
                else if (asset != null) Serializer.SetPath(asset, key, value, Parse);
            }
            return asset;
        }

        static Type FindType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetTypes())
                    if (t.Name == name || t.FullName == name) return t;
            throw new TypeLoadException("No type named " + name);
        }

        static object Parse(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(bool)) return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (type == typeof(Vector3))
            {
                string[] v = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), v.Length > 2 ? float.Parse(v[2], CultureInfo.InvariantCulture) : 0f);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            string file = url.StartsWith("file:") ? Uri.UnescapeDataString(url.Substring(5)) : null;
            // file:///path is absolute; file:path (no slash) is relative to the streaming assets, the player's folder for files read by URL
            if (file != null && !file.StartsWith("/")) file = Path.Combine(Application.streamingAssetsPath, file);
            else if (file != null) { file = file.TrimStart('/'); if (!Path.IsPathRooted(file)) file = "/" + file; }
            if (file != null && File.Exists(file)) bytes = File.ReadAllBytes(file);
            else { bytes = new byte[0]; error = "Couldn't open " + url; }
        }

        public byte[] bytes { get; }
        public string error { get; }
        /// <summary>
        /// Always true, since the constructor reads the whole file before it returns; Unity's WWW
        /// loads in the background and is done only once the download finishes or fails.
        /// </summary>
        public bool isDone { get { return true; } }

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() { }
    }
}
