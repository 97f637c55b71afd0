// Part of the Unity stand-in: the input devices. The host sets keys, buttons, axes, the mouse and touches
// here between frames; UnityEngine.Input reports them to the game.
using UnityEngine;

namespace StandIn
{
    public static class Devices
    {
        public static void KeyDown(KeyCode key) { if (Input.keysHeld.Add(key)) Input.keysDown.Add(key); }
        public static void KeyUp(KeyCode key) { if (Input.keysHeld.Remove(key)) Input.keysUp.Add(key); }
        public static void ButtonDown(string name) { if (Input.buttonsHeld.Add(name)) Input.buttonsDown.Add(name); }
        public static void ButtonUp(string name) { if (Input.buttonsHeld.Remove(name)) Input.buttonsUp.Add(name); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        public static void MoveMouse(float x, float y) { Input.mousePositionValue = new Vector3(x, y, 0f); }

        public static void MouseDown(int button)
        {
            if (Input.mouseHeld[button]) return;
            Input.mouseHeld[button] = true;
            Input.mouseDown[button] = true;
        }

        public static void MouseUp(int button)
        {
            if (!Input.mouseHeld[button]) return;
            Input.mouseHeld[button] = false;
            Input.mouseUp[button] = true;
        }

        public static void Touch(int finger, float x, float y, TouchPhase phase)
        {
            Touch t = new Touch { fingerId = finger, position = new Vector2(x, y), phase = phase };
            if (finger == 0) MoveMouse(x, y); // the first finger moves the mouse, as Unity simulates the mouse with touches
            int i = Input.touchList.FindIndex(o => o.fingerId == finger);
            if (i < 0) Input.touchList.Add(t);
            else Input.touchList[i] = t;
        }
    }
}
