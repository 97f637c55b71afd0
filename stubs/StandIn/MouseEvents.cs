// Part of the Unity stand-in: OnMouseEnter / Over / Exit / Down / Drag / Up for the GUI element or the
// collider under the mouse (not on the Ignore Raycast layer), as Unity sends them before Update.
using UnityEngine;

namespace StandIn
{
    static class MouseEvents
    {
        static GameObject hovered, pressed;

        internal static GameObject UnderMouse()
        {
            Vector3 m = Input.mousePosition;
            GUIElement top = null;
            foreach (GameObject go in PlayerLoop.AllGameObjects())
            {
                if (!go.activeInHierarchy || go.layer == 2) continue; // Ignore Raycast
                foreach (Component c in go.components)
                    if (c is GUIElement e && e.enabled && !(e is GUIText) && e.GetScreenRect().Contains(new Vector2(m.x, m.y))
                        && (top == null || e.transform.position.z >= top.transform.position.z))
                        top = e;
            }
            if (top != null) return top.gameObject;
            // Only Camera.main is cast from here, with no distance limit; Unity tests the mouse
            // against each camera and ends each cast at that camera's far clip plane.
            Camera cam = Camera.main;
            if (cam == null) return null;
            return Physics.Raycast(cam.ScreenPointToRay(m), out RaycastHit hit, float.PositiveInfinity, Physics.DefaultRaycastLayers) ? hit.collider.gameObject : null;
        }

        static void Send(GameObject go, string message)
        {
            if (go == null) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Messages.Send(mb, message);
        }

        internal static void Process()
        {
            GameObject now = UnderMouse();
            if (hovered != now)
            {
                Send(hovered, "OnMouseExit");
                hovered = now;
                Send(now, "OnMouseEnter");
            }
            Send(now, "OnMouseOver");
            if (Input.GetMouseButtonDown(0)) { pressed = now; Send(now, "OnMouseDown"); }
            else if (Input.GetMouseButton(0)) Send(pressed, "OnMouseDrag");
            if (Input.GetMouseButtonUp(0))
            {
                GameObject was = pressed;
                pressed = null;
                Send(was, "OnMouseUp");
                if (was != null && was == now) Send(was, "OnMouseUpAsButton");
            }
        }
    }
}
