// The host's input lines: the devices (mouse, keys, buttons, axes, touches), the frames, `screen`, and the
// editor's part for components that a scene would hold (`new`, `active`, `add`, `set`). A wrong line is answered
// with one line saying why, and the run goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public class Commands
    {
        // the editor's lines (`new`, `add`, `set`) that put something into a scene, by scene: the scene holds it,
        // so they are played again when the scene is built again
        static readonly Dictionary<string, List<string>> sceneLines = new Dictionary<string, List<string>>();
        // objects whose new components wait for their `set` lines before they wake
        static readonly List<GameObject> asleep = new List<GameObject>();
        static bool replaying;

        // runs one line; false when the run should end
        public bool Run(string line)
        {
            string text = line.Trim();
            if (text.Length == 0 || text.StartsWith("#")) return true;
            if (!replaying) Console.WriteLine("> " + text);
            string[] w = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w[0] != "add" && w[0] != "set") Wake();
            try
            {
                if (!replaying && (w[0] == "new" || ((w[0] == "add" || w[0] == "set") && w.Length > 1 && PlayerLoop.OfScene(Find(w[1])))))
                {
                    if (!sceneLines.ContainsKey(SceneLoading.ActiveScene)) sceneLines[SceneLoading.ActiveScene] = new List<string>();
                    sceneLines[SceneLoading.ActiveScene].Add(text);
                }
                switch (w[0])
                {
                    case "quit": return false;
                    case "frames": Frames(int.Parse(w[1])); break;
                    case "screen": ScreenView.Print(); break;
                    case "mouse": Devices.MoveMouse(F(w[1]), F(w[2])); Frames(1); break;
                    case "mouseon": MouseOn(Rest(w, 1)); Frames(1); break;
                    case "click": Click(w, 0); break;
                    case "rclick": Click(w, 1); break;
                    case "clickon": MouseOn(Rest(w, 1)); Frames(1); Click(new[] { "click" }, 0); break;
                    case "drag": Drag(w); break;
                    case "key": Key(w[1]); break;
                    case "button": Devices.ButtonDown(w[1]); Frames(1); Devices.ButtonUp(w[1]); Frames(1); break;
                    case "hold": Hold(w[1], true); Frames(1); break;
                    case "release": Hold(w[1], false); Frames(1); break;
                    case "axis": Devices.SetAxis(string.Join(" ", w, 1, w.Length - 2), F(w[w.Length - 1])); break;
                    case "touch": Touch(w); break;
                    case "new": New(w); break;
                    case "add": Add(w[1], w[2]); break;
                    case "set": Set(w[1], w[2], Rest(w, 3)); break;
                    default: Console.WriteLine("? unknown line: " + w[0] + " (see README.md for the lines)"); break;
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is MissingMemberException || e is InvalidCastException || e is OverflowException)
            {
                Console.WriteLine("? " + text + ": " + e.Message);
            }
            return true;
        }

        // a scene is built again: what the editor's lines put into it comes back (after the placeholders, before
        // the game hears of the scene)
        public static void Replay(string sceneName)
        {
            if (!sceneLines.TryGetValue(sceneName, out List<string> lines)) return;
            replaying = true;
            foreach (string line in lines) new Commands().Run(line);
            replaying = false;
            Wake();
        }

        // the objects that got components wake up, with the values their `set` lines gave
        static void Wake()
        {
            foreach (GameObject go in asleep) if (go) go.SetActive(true);
            asleep.Clear();
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
        static string Rest(string[] w, int from) { return string.Join(" ", w, from, w.Length - from); }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) PlayerLoop.Frame();
        }

        static void Click(string[] w, int button)
        {
            if (w.Length >= 3) { Devices.MoveMouse(F(w[1]), F(w[2])); Frames(1); }
            Devices.MouseDown(button);
            Frames(1);
            Devices.MouseUp(button);
            Frames(1);
        }

        // drag X1 Y1 X2 Y2 [frames]: press at the first point, move in steps, release at the second
        static void Drag(string[] w)
        {
            Vector2 a = new Vector2(F(w[1]), F(w[2])), b = new Vector2(F(w[3]), F(w[4]));
            int steps = w.Length > 5 ? int.Parse(w[5]) : 10;
            Devices.MoveMouse(a.x, a.y);
            Frames(1);
            Devices.MouseDown(0);
            Frames(1);
            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = Vector2.Lerp(a, b, (float)i / steps);
                Devices.MoveMouse(p.x, p.y);
                Frames(1);
            }
            Devices.MouseUp(0);
            Frames(1);
        }

        static void Key(string name)
        {
            KeyCode key = ParseKey(name);
            Devices.KeyDown(key);
            Frames(1);
            Devices.KeyUp(key);
            Frames(1);
        }

        static KeyCode ParseKey(string name)
        {
            if (Enum.TryParse(name, true, out KeyCode key) && !char.IsDigit(name[0])) return key;
            return Input.KeyFromName(name);
        }

        // a key by its KeyCode name, else a named button
        static void Hold(string name, bool down)
        {
            bool isKey = Enum.TryParse(name, true, out KeyCode _) || name.Length == 1;
            if (isKey) { if (down) Devices.KeyDown(ParseKey(name)); else Devices.KeyUp(ParseKey(name)); }
            else if (down) Devices.ButtonDown(name);
            else Devices.ButtonUp(name);
        }

        // touch X Y [began|moved|stationary|ended] [finger]
        static void Touch(string[] w)
        {
            TouchPhase phase = w.Length > 3 ? (TouchPhase)Enum.Parse(typeof(TouchPhase), w[3], true) : TouchPhase.Began;
            Devices.Touch(w.Length > 4 ? int.Parse(w[4]) : 0, F(w[1]), F(w[2]), phase);
            Frames(1);
        }

        // the mouse goes to the object's point on the screen: a GUI element's centre, else its position
        // through the camera that shows it
        static void MouseOn(string name)
        {
            GameObject go = Find(name);
            Vector3? p = ScreenView.PointOf(go);
            if (p == null) throw new ArgumentException("'" + name + "' is not on the screen");
            Devices.MoveMouse(p.Value.x, p.Value.y);
        }

        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (GameObject go in PlayerLoop.AllGameObjects())
                if (go.name == name && (found == null || (go.activeInHierarchy && !found.activeInHierarchy))) found = go;
            if (found == null)
                foreach (GameObject go in PlayerLoop.AllGameObjects())
                    if (ScreenView.Label(go) == name) return go;
            if (found == null) throw new ArgumentException("no object named '" + name + "'");
            return found;
        }

        static void New(string[] w)
        {
            GameObject go = new GameObject(w[1]);
            if (w.Length >= 5) go.transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4]));
        }

        static Type ComponentType(string name)
        {
            foreach (Assembly a in new[] { typeof(GameInitialize).Assembly, typeof(Object).Assembly })
                foreach (Type t in a.GetTypes())
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
            throw new ArgumentException("no component type named '" + name + "'");
        }

        // as the editor puts a component on: it wakes with the values of the `set` lines that follow it (the object
        // sleeps until the next other line)
        static void Add(string objectName, string typeName)
        {
            GameObject go = Find(objectName);
            Type type = ComponentType(typeName);
            if (go.activeSelf && typeof(MonoBehaviour).IsAssignableFrom(type))
            {
                go.SetActive(false);
                asleep.Add(go);
            }
            go.AddComponent(type);
        }

        // set NAME COMPONENT.FIELD VALUE: a field or property, by path (a.b[2].c) as the inspector sets it;
        // GameObject.FIELD is the object's own (active, layer, tag)
        static void Set(string objectName, string path, string value)
        {
            GameObject go = Find(objectName);
            int dot = path.IndexOf('.');
            if (dot < 0) throw new ArgumentException("give COMPONENT.FIELD");
            if (path == "GameObject.active")
            {
                asleep.Remove(go);
                go.SetActive((bool)Parse(value, typeof(bool)));
                return;
            }
            if (path.StartsWith("GameObject."))
            {
                Serializer.SetPath(go, path.Substring(dot + 1), value, Parse);
                return;
            }
            Component c = go.GetComponent(ComponentType(path.Substring(0, dot)));
            if (c == null) throw new ArgumentException(objectName + " has no " + path.Substring(0, dot));
            Serializer.SetPath(c, path.Substring(dot + 1), value, Parse);
        }

        // numbers, strings, bools, enums by name, vectors "x y z", colours "r g b a", other objects by name,
        // and arrays or lists of those, comma-separated
        static object Parse(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                string[] items = value.Length == 0 ? new string[0] : value.Split(',');
                IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    object item = Parse(items[i].Trim(), element);
                    if (type.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            if (type == typeof(bool)) return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Quaternion) || type == typeof(Rect))
            {
                float[] v = Array.ConvertAll(value.Trim('(', ')').Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries), F);
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
                if (type == typeof(Color)) return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
                if (type == typeof(Rect)) return new Rect(v[0], v[1], v[2], v[3]);
                return Quaternion.Euler(v[0], v[1], v[2]);
            }
            if (type == typeof(LayerMask)) return (LayerMask)int.Parse(value);
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value == "null") return null;
                if (type == typeof(AudioClip) || type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Sprite) || type == typeof(TextAsset))
                    return Resources.Load(value, type) ?? throw new ArgumentException("no resource '" + value + "'");
                GameObject go = Find(value);
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? throw new ArgumentException(value + " has no " + type.Name);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
