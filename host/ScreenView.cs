// The renderer's part: `screen` prints what the player would see: the game state and the scene, the active
// camera (its handler, place, angles and field of view), each active GUIText / GUITexture and each 3D GUI
// quad (Position3DToGUI, or on the UI layer, in its GUI camera's view) with its text or picture and its
// place, each open book (MegaBook) with its page, what OnGUI drew in the last frame, the player and the
// interactive objects with their screen points (and whether they are highlighted: on the selection layer),
// the lights that shine, and the sounds and videos that play (a video: its file, or the still picture a
// dummy shows).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using StandIn;
using UnityEngine;
using RenderHeads.Media.AVProVideo;

namespace Host
{
    public static class ScreenView
    {
        /// <summary>
        /// at most two decimals: 2.5f prints "2.5", 3f prints "3", 0.004f prints "0"
        /// </summary>
        static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }
        /// <summary>
        /// a screen point is x and y only; the depth is left out
        /// </summary>
        static string P(Vector3 v) { return "(" + N(v.x) + ", " + N(v.y) + ")"; }

        // the camera that shows the scene: Camera.main, else the first enabled camera
        public static Camera ActiveCamera()
        {
            Camera main = Camera.main;
            if (main != null) return main;
            foreach (GameObject go in PlayerLoop.AllGameObjects())
            {
                // objects inactive in the hierarchy and disabled cameras are passed over
                Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                if (c != null && c.enabled) return c;
            }
            return null;
        }

        public static Vector3? PointOf(GameObject go)
        {
            GUIElement e = go.GetComponent<GUIElement>();
            // a GUI element is placed by the centre of its screen rect, with no camera
            if (e != null) { Rect r = e.GetScreenRect(); return new Vector3(r.center.x, r.center.y, 0f); }
            // objects on the UI layer (5) are seen through the 2D GUI camera when there is one
            Camera cam = go.layer == 5 && CameraManager.Gui2DCam != null ? CameraManager.Gui2DCam.GetComponent<Camera>() : ActiveCamera();
            if (cam == null) return null;
            Collider c = go.GetComponent<Collider>();
            // the collider's bounds centre when there is one, else the pivot
            Vector3 p = cam.WorldToScreenPoint(c != null ? c.bounds.center : go.transform.position);
            // null when the point lies behind the camera (z not above 0)
            return p.z > 0 ? p : (Vector3?)null;
        }

        // a scene object's screenplay name, for objects that SceneLoader renamed to their row
        public static string Label(GameObject go)
        {
            // column 1 of the screenplay row; a name that is no number, or lies outside the rows,
            // prints as it is
            if (Data.aObj != null && int.TryParse(go.name, out int row) && row >= 0 && row < Data.aObj.GetLength(0)) return Data.aObj[row, 1];
            return go.name;
        }

        public static void Print()
        {
            Console.WriteLine("=== screen (frame " + PlayerLoop.FrameCount + ", " + N(PlayerLoop.GameTime) + " s)");
            if (Data.gameStateManager != null)
                Console.WriteLine("state: " + Data.gameState + " (overall " + Data.overallGameState + ")");
            // the row shows only once the screenplay is loaded
            Console.WriteLine("scene: " + SceneLoading.ActiveScene + (Data.aObj != null ? " (row " + Data.currentSceneIndex + ")" : ""));
            Camera cam = ActiveCamera();
            Console.WriteLine("camera: " + (cam != null ? cam.name + View(cam) : "none"));
            Camera gui = CameraManager.Gui2DCam != null ? CameraManager.Gui2DCam.GetComponent<Camera>() : null;
            foreach (GameObject go in PlayerLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                GUIText t = go.GetComponent<GUIText>();
                // blank text is not listed; newlines are escaped to keep one line per entry
                if (t != null && t.enabled && t.text.Trim().Length > 0 && OnScreen(t))
                    Console.WriteLine("text " + go.name + ": \"" + t.text.Replace("\n", "\\n") + "\" at " + P(t.GetScreenRect().center));
                GUITexture g = go.GetComponent<GUITexture>();
                // a fully transparent picture (alpha 0) is not listed
                if (g != null && g.enabled && g.texture != null && g.color.a > 0f && OnScreen(g))
                    Console.WriteLine("picture " + go.name + ": " + g.texture.name + " at " + P(g.GetScreenRect().center));
                MegaBookBuilder book = go.GetComponent<MegaBookBuilder>();
                if (book != null && book.enabled)
                    Console.WriteLine("book " + go.name + ": page " + N(book.page) + " of " + book.NumPages);
                // a 3D GUI quad (Position3DToGUI, or on the UI layer) with a picture, where its GUI camera shows it (a MeshRenderer only with a mesh)
                Position3DToGUI placed = go.GetComponent<Position3DToGUI>();
                // a Position3DToGUI's own camera wins; without one only UI-layer objects get a
                // camera, so no other renderer is listed here
                Camera quadCam = placed != null && placed.cam != null ? placed.cam : go.layer == 5 ? gui : null;
                Renderer shown = quadCam != null ? go.GetComponent<Renderer>() : null;
                MeshFilter mesh = go.GetComponent<MeshFilter>();
                // && binds before ||: any renderer but a MeshRenderer passes, and a MeshRenderer
                // needs a mesh
                if (shown != null && shown.enabled && shown.material.mainTexture != null && (!(shown is MeshRenderer) || mesh != null && mesh.sharedMesh != null))
                {
                    Vector3 q = quadCam.WorldToScreenPoint(go.transform.position);
                    // only points in front of the camera and within the screen, edges included
                    if (q.z > 0 && q.x >= 0 && q.x <= Screen.width && q.y >= 0 && q.y <= Screen.height)
                        Console.WriteLine("picture " + go.name + ": " + shown.material.mainTexture.name + " at " + P(q));
                }
            }
            foreach (var d in GUI.drawn) Console.WriteLine("gui " + d.kind + ": \"" + d.text + "\" at " + P(d.rect.center));
            if (Data.Player) Console.WriteLine("player " + Data.Player.name + " at " + V(Data.Player.transform.position) + Walking(Data.Player));
            foreach (GameObject go in Characters())
                Console.WriteLine("character " + Label(go) + " at " + V(go.transform.position) + " facing " + N(go.transform.eulerAngles.y) + Walking(go) + Moving(go) + AnimatorValues(go.GetComponent<Animator>()));
            if (Data.aSceneObj != null && cam != null)
            {
                List<string> keys = new List<string>();
                foreach (DictionaryEntry e in Data.aSceneObj) keys.Add((string)e.Key);
                // keys that are both numbers sort by value ("2" before "10"), any other pair
                // ordinally
                keys.Sort((a, b) => int.TryParse(a, out int x) && int.TryParse(b, out int y) ? x.CompareTo(y) : string.CompareOrdinal(a, b));
                foreach (string key in keys)
                {
                    GameObject go = Data.aSceneObj[key] as GameObject;
                    // !go also skips destroyed objects and values that are no GameObject
                    if (!go || !go.activeInHierarchy) continue;
                    Renderer r = go.GetComponent<Renderer>();
                    Vector3? p = PointOf(go);
                    bool highlighted = Data.objectSelectionScript != null && go.layer == Data.objectSelectionScript.selectionLayer;
                    // "(hidden)" needs a renderer that is disabled; an object without one is never
                    // marked
                    Console.WriteLine("object " + key + " " + Label(go) + (r != null && !r.enabled ? " (hidden)" : "") + (highlighted ? " (highlighted)" : "") + (p != null ? " at " + P(p.Value) : ""));
                }
            }
            foreach (GameObject go in PlayerLoop.AllGameObjects())
                foreach (Light l in go.GetComponents<Light>())
                    if (l.enabled && go.activeInHierarchy) Console.WriteLine("light " + Label(go));
            foreach (GameObject go in PlayerLoop.AllGameObjects())
                foreach (AudioSource s in go.GetComponents<AudioSource>())
                    if (s.isPlaying && s.clip != null)
                        Console.WriteLine("sound " + s.clip.name + " on " + go.name + (s.loop ? " (loop)" : "") + " volume " + N(s.volume));
            foreach (GameObject go in PlayerLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                MediaPlayer m = go.GetComponent<MediaPlayer>();
                Renderer r = go.GetComponent<Renderer>();
                // playing wins over paused and paused over a still; a still needs a renderer with
                // a texture
                if (m != null && m.Control.IsPlaying()) Console.WriteLine("video " + m.m_VideoPath + " on " + go.name);
                else if (m != null && m.Control.IsPaused()) Console.WriteLine("video " + m.m_VideoPath + " on " + go.name + " (paused)");
                else if (m != null && r != null && r.material.mainTexture != null) Console.WriteLine("video still " + r.material.mainTexture.name + " on " + go.name);
                VideoTexture_FullScreen f = go.GetComponent<VideoTexture_FullScreen>();
                if (f != null && f.enabled && !f.ended) Console.WriteLine("video " + f.FileName + " (frames) on " + go.name);
            }
        }

        // a GUI element moved out of the screen (as DialogManager hides its panel) is not seen
        static bool OnScreen(GUIElement e)
        {
            Rect r = e.GetScreenRect();
            // any overlap with the screen counts; a rect that only touches an edge is still seen
            return r.xMax >= 0f && r.yMax >= 0f && r.xMin <= Screen.width && r.yMin <= Screen.height;
        }

        static string V(Vector3 v) { return "(" + N(v.x) + ", " + N(v.y) + ", " + N(v.z) + ")"; }

        // where the camera hangs (its handler), where it is, where it looks and how wide
        static string View(Camera cam)
        {
            Transform t = cam.transform;
            Vector3 e = t.eulerAngles;
            // angles print in -180..180 whole degrees, so 350.4 gives -10; the "+ 0f" in A turns
            // -0 into 0
            return (t.parent != null ? " at " + t.parent.name : "") + " " + V(t.position) + " rot " + V(new Vector3(A(e.x), A(e.y), A(e.z))) + " fov " + N(cam.fieldOfView);
        }

        // an angle in -180..180, rounded to the degree
        static float A(float a) { a = Mathf.Repeat(a + 180f, 360f) - 180f; return Mathf.Round(a) + 0f; }

        // the player and the active scene objects that move by an Animator (the characters), the player first
        static List<GameObject> Characters()
        {
            List<GameObject> found = new List<GameObject>();
            // the player comes first, and only when it has an Animator
            if (Data.Player && Data.Player.GetComponent<Animator>() != null) found.Add(Data.Player);
            if (Data.aSceneObj == null) return found;
            List<GameObject> others = new List<GameObject>();
            foreach (DictionaryEntry e in Data.aSceneObj)
            {
                GameObject go = e.Value as GameObject;
                // an object under two keys is listed once; the others sort by name so the output
                // does not depend on table order
                if (go && go.activeInHierarchy && go.GetComponent<Animator>() != null && !found.Contains(go) && !others.Contains(go)) others.Add(go);
            }
            others.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
            found.AddRange(others);
            return found;
        }

        // the animator's parameters that are set (not 0, not false), by name: what its animations show
        static string AnimatorValues(Animator animator)
        {
            List<string> values = new List<string>();
            foreach (string field in new[] { "floats", "ints", "bools" })
                foreach (DictionaryEntry e in (IDictionary)typeof(Animator).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(animator))
                {
                    // a true bool prints as its name, a number as name=value, e.g. "Speed=0.5
                    // Walk"
                    if (e.Value is bool b) { if (b) values.Add((string)e.Key); }
                    else if (Convert.ToSingle(e.Value) != 0f) values.Add(e.Key + "=" + N(Convert.ToSingle(e.Value)));
                }
            values.Sort(string.CompareOrdinal);
            return values.Count > 0 ? ": " + string.Join(" ", values) : "";
        }

        // how a character moves, when it does not stand (CharacterBehavior.State), the parts of its setup that are on,
        // and whether it is hidden
        static string Moving(GameObject go)
        {
            CharacterBehavior c = go.GetComponent<CharacterBehavior>();
            // Idle prints nothing
            string state = c != null && c.State != CharacterBehaviorEnums.Movements.Idle ? " " + c.State : "";
            CharacterSetup setup = go.GetComponent<CharacterSetup>();
            if (setup != null) foreach (CharacterSetup.CharacterComponent part in setup.components) if (part.value) state += " with " + part.name;
            bool shown = false;
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) shown |= r.enabled;
            // "(hidden)" only when there are renderers and none is enabled; an object without
            // renderers counts as shown
            return state + (go.GetComponentsInChildren<Renderer>().Length > 0 && !shown ? " (hidden)" : "");
        }

        static string Walking(GameObject player)
        {
            UnityEngine.AI.NavMeshAgent agent = player.GetComponent<UnityEngine.AI.NavMeshAgent>();
            // a squared speed above 0.0001, that is faster than 0.01 units per second
            return agent != null && agent.velocity.sqrMagnitude > 0.0001f ? " walking" : "";
        }
    }
}
