// Scene files are not written: when the game loads a Unity scene, the host gives it blank placeholders and
// nothing else. Each object row (a button, object, door or hot spot) that the screenplay lists for that scene
// becomes an empty GameObject named after column 1, with a box collider and the tag IObject, side by side in
// front of the camera (a Button row carries GUI_ScriptButton, the generic screenplay button); each waypoint
// name those rows and the scene row use (columns 4 and 5, and the waypoint of column 12) becomes a
// GameObject tagged WayPoint in front of its object. A wide flat collider is the scene's ground.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Placeholders
    {
        public static void Build(string sceneName)
        {
            if (Data.aObj == null) return;
            int scene = SceneRow(sceneName);
            if (scene < 0) return;
            List<int> rows = Rows(scene);
            List<int> objects = rows.FindAll(r => IsSceneObject(r) && Data.aObj[r, 1].Trim().Length > 0);
            HashSet<string> made = new HashSet<string>();
            // the scene's ground: a wide flat collider (Untagged) with its top at height 0, where a click on free ground lands
            BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
            ground.center = new Vector3(0f, -0.5f, 0f);
            ground.size = new Vector3(200f, 1f, 200f);
            foreach (int row in rows)
            {
                int i = objects.IndexOf(row);
                float x = i < 0 ? 0f : (i - (objects.Count - 1) / 2f) * 1.5f;
                string name = Data.aObj[row, 1].Trim();
                if (i >= 0 && made.Add(name))
                {
                    GameObject go = new GameObject(name);
                    go.tag = "IObject";
                    go.transform.position = new Vector3(x, 1f, 12f);
                    go.AddComponent<BoxCollider>();
                    go.AddComponent<MeshRenderer>();
                    if (Data.aObj[row, 0] == "1") go.AddComponent<GUI_ScriptButton>();
                }
                string animation = Data.aObj[row, 12] ?? "";
                foreach (string wp in new[] { Data.aObj[row, 4], Data.aObj[row, 5], animation.Contains("$") && !animation.StartsWith("dio") ? animation.Split('$')[1] : "" })
                {
                    string w = (wp ?? "").Trim();
                    if (w.Length == 0 || int.TryParse(w, out _) || !made.Add(w)) continue;
                    GameObject waypoint = new GameObject(w);
                    waypoint.tag = "WayPoint";
                    waypoint.transform.position = new Vector3(x, 0f, 6f);
                    waypoint.AddComponent<MeshRenderer>();
                }
            }
        }

        static bool IsSceneObject(int row)
        {
            int type = int.Parse(Data.aObj[row, 0]);
            return type == (int)Data.ObjTypes.Button || type == (int)Data.ObjTypes.Object || type == (int)Data.ObjTypes.Door || type == (int)Data.ObjTypes.HotSpot;
        }

        // the scene row being loaded (the menu's English scene has its own name), else the first that names this scene
        static int SceneRow(string sceneName)
        {
            int rows = Data.aObj.GetLength(0);
            if (Data.currentSceneIndex < rows && Data.aObj[Data.currentSceneIndex, 0] == "0")
                return Data.currentSceneIndex;
            for (int r = 0; r < rows; r++)
                if (Data.aObj[r, 0] == "0" && Data.aObj[r, 2] == sceneName) return r;
            return -1;
        }

        // the scene row and its rows, in the screenplay's order, from the scene row's start index to the next scene
        static List<int> Rows(int scene)
        {
            List<int> rows = new List<int>();
            for (int f = int.Parse(Data.aObj[scene, 15]); f < Data.screenplayOrder.Length; f++)
            {
                int h = Data.screenplayOrder[f];
                if (h != scene && Data.aObj[h, 0] == "0") break;
                rows.Add(h);
            }
            return rows;
        }
    }
}
