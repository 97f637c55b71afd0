// Stand-in for Unity's physics: colliders with world bounds, Physics.Raycast against the enabled colliders of
// active objects with layer masks, trigger messages by bounds overlap, CharacterController.Move and Rigidbody
// as plain translation. No dynamics.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Vector2 textureCoord { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        internal bool enabledValue = true;
        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger { get; set; }

        // the collider's shape in its own space: a box by default
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        /// <summary>
        /// These bounds are computed even for a disabled collider or an inactive object; Unity
        /// gives empty bounds in that case.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 c = LocalCenter, e = LocalSize * 0.5f;
                Bounds b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return b;
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        /// <summary>
        /// The test is against the axis-aligned world bounds, so spheres, capsules and rotated
        /// boxes are hit as their enclosing box. Unity tests the collider's real shape.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Bounds b = bounds;
            // as in Unity, a ray that starts inside a collider doesn't hit it
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) return false;
            Vector3 p = ray.GetPoint(d);
            Vector3 local = transform.InverseTransformPoint(p) - LocalCenter;
            Vector3 size = LocalSize;
            hitInfo = new RaycastHit
            {
                point = p,
                distance = d,
                collider = this,
                textureCoord = new Vector2(size.x == 0 ? 0 : local.x / size.x + 0.5f, size.y == 0 ? 0 : local.y / size.y + 0.5f)
            };
            return true;
        }

        internal bool Live { get { return !destroyed && enabledValue && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return Vector3.one * radius * 2f; } }
    }

    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; } = Vector3.zero;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, height, radius * 2f); } }

        /// <summary>
        /// The motion is applied with no collision, and nothing is returned; Unity's Move stops at
        /// colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public class Collider2D : Behaviour
    {
        public Bounds bounds
        {
            get
            {
                BoxCollider box = GetComponent<BoxCollider>();
                return box != null ? box.bounds : new Bounds(transform.position, Vector3.Scale(transform.lossyScale, new Vector3(1f, 1f, 0f)));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool freezeRotation { get; set; }
        public bool isKinematic { get; set; }
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in AllColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // as Unity's: a collider that the ray starts inside is not hit
                if (c.bounds.Contains(ray.origin)) continue;
                if (c.Raycast(ray, out RaycastHit h, maxDistance) && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            }
            return found;
        }

        internal static IEnumerable<Collider> AllColliders()
        {
            foreach (GameObject go in PlayerLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.Live) yield return col;
            }
        }

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // OnTriggerEnter / OnTriggerExit when a trigger's bounds meet a collider that moves (a Rigidbody or a
        // CharacterController on either side), as Unity sends them
        internal static void CheckTriggers()
        {
            List<Collider> all = new List<Collider>(AllColliders());
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (!Moves(a) && !Moves(b)) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            // Only enter and exit are sent. Unity also sends OnTriggerStay on each physics step
            // while the pair overlaps.
            foreach ((Collider a, Collider b) in now)
                if (!touching.Contains((a, b))) { SendTrigger(a, b, "OnTriggerEnter"); }
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && a && b) { SendTrigger(a, b, "OnTriggerExit"); }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Moves(Collider c)
        {
            // a Rigidbody on the collider's object or on a parent (Unity's attachedRigidbody)
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null) return true;
            return c is CharacterController;
        }

        static void SendTrigger(Collider a, Collider b, string message)
        {
            foreach (Component c in a.gameObject.components.ToArray()) if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Messages.Send(mb, message, b);
            foreach (Component c in b.gameObject.components.ToArray()) if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Messages.Send(mb, message, a);
        }
    }
}
