using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's mouse (Data.mouse): follows the mouse in screen (cursorPosition) and viewport coordinates
/// (cursorPositionRelative), keeps its movement of the frame (deltaPosition) and shows the cursor texture
/// of the active cursor name on a GUITexture.
/// </summary>
[AddComponentMenu("Main/Input/Virtual Mouse")]
public class VirtualMouse : MonoBehaviour
{
    /// <summary> Normal, Cross (aim cross) and Menu show a cursor that follows the mouse; Disabled and InfiniteInvisible (direct control, only the movement counts) show none and keep the cursor where it is. </summary>
    public enum MouseModus { Normal, Cross, Disabled, InfiniteInvisible, Menu }
    public MouseModus mouseModus = MouseModus.Normal;

    [System.Serializable]
    public class CursorTexture
    {
        public string name;
        public Texture texture;
    }
    /// <summary> Cursor textures by name ("normal", "Use", "Combine", "Door"..., "Cross", "Menu") </summary>
    public List<CursorTexture> cursors = new List<CursorTexture>();
    /// <summary> GUITexture which shows the cursor </summary>
    public GUITexture cursorTexture;

    /// <summary> Cursor in screen coordinates (pixels) </summary>
    public Vector3 cursorPosition;
    /// <summary> Cursor in viewport coordinates (0..1) </summary>
    public Vector3 cursorPositionRelative;
    /// <summary> Movement of the mouse in this frame (pixels) </summary>
    public Vector3 deltaPosition;

    /// <summary> Name of the shown cursor </summary>
    public string activeCursor = "normal";
    /// <summary> A cursor set with a priority stays until a cursor with a priority is set again </summary>
    private int cursorPriority = 0;
    private Vector3 lastMousePosition;

    void Awake()
    {
        Data.mouse = this;
        lastMousePosition = cursorPosition = Input.mousePosition;
        cursorPositionRelative = ToViewport(cursorPosition);
    }

    void Update()
    {
        deltaPosition = Input.mousePosition - lastMousePosition;
        lastMousePosition = Input.mousePosition;

        if (mouseModus != MouseModus.Disabled && mouseModus != MouseModus.InfiniteInvisible && deltaPosition != Vector3.zero)
        {
            cursorPosition = Input.mousePosition;
        }
        cursorPositionRelative = ToViewport(cursorPosition);
        UpdateCursor();
    }

    /// <summary> Sets the default cursor. </summary>
    public void SetCursor()
    {
        SetCursor("normal");
    }

    public void SetCursor(string cursorName)
    {
        if (cursorPriority == 0)
        {
            activeCursor = cursorName;
        }
    }

    public void SetCursor(string cursorName, int priority)
    {
        cursorPriority = priority;
        activeCursor = cursorName;
    }

    /// <summary> Sets the texture of the cursor name and shows it. </summary>
    public void SetCursor(string cursorName, Texture texture)
    {
        CursorTexture cursor = FindCursor(cursorName);
        if (cursor == null)
        {
            cursor = new CursorTexture();
            cursor.name = cursorName;
            cursors.Add(cursor);
        }
        cursor.texture = texture;
        SetCursor(cursorName);
    }

    /// <summary> Called if control or control type changed: takes the mouse position again. </summary>
    public void ControlGotChanged()
    {
        lastMousePosition = Input.mousePosition;
        deltaPosition = Vector3.zero;
        if (mouseModus == MouseModus.InfiniteInvisible)
        {
            SetToMiddle();
        }
        else
        {
            cursorPosition = Input.mousePosition;
            cursorPositionRelative = ToViewport(cursorPosition);
        }
        UpdateCursor();
    }

    /// <summary> Puts the cursor into the middle of the screen (it follows the mouse again when the mouse moves). </summary>
    public void SetToMiddle()
    {
        cursorPosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        cursorPositionRelative = ToViewport(cursorPosition);
    }

    private Vector3 ToViewport(Vector3 screenPosition)
    {
        return new Vector3(screenPosition.x / Screen.width, screenPosition.y / Screen.height, 0);
    }

    private CursorTexture FindCursor(string cursorName)
    {
        foreach (CursorTexture cursor in cursors)
        {
            if (cursor.name == cursorName)
            {
                return cursor;
            }
        }
        return null;
    }

    private void UpdateCursor()
    {
        if (cursorTexture == null)
        {
            return;
        }
        bool visible = !Options.isTouchControl() && (mouseModus == MouseModus.Normal || mouseModus == MouseModus.Cross || mouseModus == MouseModus.Menu);
        cursorTexture.enabled = visible;
        if (visible)
        {
            string shownCursor = activeCursor;
            if (mouseModus == MouseModus.Cross)
            {
                shownCursor = "Cross";
            }
            else if (mouseModus == MouseModus.Menu)
            {
                shownCursor = "Menu";
            }
            CursorTexture cursor = FindCursor(shownCursor);
            if (cursor == null)
            {
                cursor = FindCursor("normal");
            }
            if (cursor != null)
            {
                cursorTexture.texture = cursor.texture;
            }
            cursorTexture.transform.position = new Vector3(cursorPositionRelative.x, cursorPositionRelative.y, 100);
        }
    }
}
