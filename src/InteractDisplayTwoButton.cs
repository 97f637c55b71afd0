/*
 * Shows a tooltip and one or two button icons at a selected object, either as 3D sign objects
 * moved onto the target or as 2D GUI textures placed in viewport space. Each Display or Set call
 * picks an anchor (a child named "DisplayPos", or the target's position plus a default offset),
 * writes the tooltip text and sets updateText. LateUpdate then keeps the tooltip and icons on that
 * anchor every frame and calls Hide once nothing is selected. Icon textures are read from
 * activeTextures, which only CheckForOptions assigns, so Initialize must run before any Display
 * call.
 */
using UnityEngine;

public class InteractDisplayTwoButton : InteractDisplay
{
    /// <summary>
    /// Sign objects used only in 3D mode: CenterSign shows a single icon, LeftSign and RightSign
    /// show a pair.
    /// </summary>
    public GameObject LeftSign;
    public GameObject CenterSign;
    public GameObject RightSign;

    /// <summary>
    /// The texture arguments of Display index into whichever of these arrays is active, so each
    /// index must be below its length.
    /// </summary>
    public Texture2D[] controllerSigns;
    public Texture2D[] keyboardSigns;

    /// <summary>
    /// Null until CheckForOptions runs; touch control shares the keyboard set.
    /// </summary>
    Texture2D[] activeTextures;

    /// <summary>
    /// Its position is in viewport coordinates (0 to 1 across the screen), so every world point is
    /// projected with WorldToViewportPoint before being assigned.
    /// </summary>
    public GameObject Tooltip;
    /// <summary>
    /// In 3D mode this is added to the world position before projection; in 2D mode it is added
    /// after projection, so there it counts in viewport units.
    /// </summary>
    public Vector3 OffsetVectorTT = new Vector3(0, 1, 0);
    /// <summary>
    /// In 2D mode GUI_Obj1 is the left icon, GUI_Obj2 the right icon and GUI_Obj3 the single
    /// centred icon; a slot not in use is parked at x = 1000, far outside the 0 to 1 viewport.
    /// </summary>
    public GameObject GUI_Obj1;
    public GameObject GUI_Obj2;
    public GameObject GUI_Obj3;

    /// <summary>
    /// Hide reparents this object under RootObj in 3D mode.
    /// </summary>
    public GameObject RootObj;

    /// <summary>
    /// Vert lifts the icons relative to the anchor; Horiz is subtracted for the left icon and added
    /// for the right one.
    /// </summary>
    public Vector3 OffsetVectorSymbolVert;
    public Vector3 OffsetVectorSymbolHoriz;

    /// <summary>
    /// While true, LateUpdate keeps moving the tooltip and icons; Hide clears it.
    /// </summary>
    public bool updateText = false;

    /// <summary>
    /// World-space anchor that the 2D tooltip and icons follow.
    /// </summary>
    public Vector3 updateTextPosition;

    public float OffsetVertical = 2;
    public float OffsetHorizontal = 0;

    public float OffsetDeep = 0;

    /// <summary>
    /// DefaultOffsetVector serves the 3D branches and DisplayTooltip; Default2DOffsetVector serves
    /// the 2D branches of Display and Set.
    /// </summary>
    public Vector3 DefaultOffsetVector;
    public Vector3 Default2DOffsetVector;

    public bool DisplayIn3D = false;

    /// <summary>
    /// Set by Set and used by UpdateInteractionTitle as the first line of the text.
    /// </summary>
    string objectName = string.Empty;

    /// <summary>
    /// Starts with all 3D signs hidden and fills activeTextures for the current control scheme.
    /// </summary>
    public override void Initialize()
    {
        LeftSign.SetActive(false);
        RightSign.SetActive(false);
        CenterSign.SetActive(false);
        CheckForOptions();
    }

    void Update()
    {
    }

    /// <summary>
    /// Shows only the text, with no icon; target.name must parse as an integer, because it is the
    /// row read from Data.aObj.
    /// </summary>
    public void DisplayTooltip(GameObject target)
    {
        if (DisplayIn3D)
        {
            LeftSign.SetActive(false);
            RightSign.SetActive(false);
            CenterSign.SetActive(false);

            Transform displayPos = target.transform.Find("DisplayPos");
            if (displayPos != null)
            {
                gameObject.transform.position = displayPos.position;
                // In 3D mode the anchor's collider, if it has one, is turned off.
                if (displayPos.GetComponent<Collider>() != null) displayPos.GetComponent<Collider>().enabled = false;
            }
            else
            {
                gameObject.transform.position = target.transform.position + DefaultOffsetVector;
            }

            Tooltip.GetComponent<GUIText>().text = Data.aObj[int.Parse(target.name), 6];

            updateTextPosition = gameObject.transform.position + OffsetVectorTT;

            Tooltip.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition);
            updateText = true;
        }
        else
        {
            // Unlike the 3D branch, this leaves updateText unchanged, so LateUpdate follows the
            // anchor only if an earlier call already set it.
            print("Display TT");

            Transform displayPos = target.transform.Find("DisplayPos");
            if (displayPos != null)
            {
                updateTextPosition = displayPos.position;
            }
            else
            {
                updateTextPosition = target.transform.position + DefaultOffsetVector;
            }

            Tooltip.GetComponent<GUIText>().text = Data.aObj[int.Parse(target.name), 6];

            // Example: an anchor projecting to (0.5, 0.4) with OffsetVectorTT (0, 0.05, 0) puts
            // the text at (0.5, 0.45).
            Tooltip.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorTT;
        }
    }

    /// <summary>
    /// Shows one icon, activeTextures[texture], together with the tooltip.
    /// </summary>
    public void Display(GameObject target, int texture)
    {
        if (DisplayIn3D)
        {
            LeftSign.SetActive(false);
            RightSign.SetActive(false);
            CenterSign.SetActive(true);
            CenterSign.GetComponent<Renderer>().material.mainTexture = activeTextures[texture];

            Transform displayPos = target.transform.Find("DisplayPos");
            if (displayPos != null)
            {
                gameObject.transform.position = displayPos.position;
            }
            else
            {
                gameObject.transform.position = target.transform.position + DefaultOffsetVector;
            }

            // Makes the Billboard component update while the icon is shown; Hide turns this off.
            gameObject.GetComponent<Billboard>().update = true;

            Tooltip.GetComponent<GUIText>().text = Data.aObj[int.Parse(target.name), 6];

            updateTextPosition = gameObject.transform.position + OffsetVectorTT;

            Tooltip.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition);
            updateText = true;
        }
        else
        {
            // The single icon goes into the centre slot and both pair slots are cleared, so
            // LateUpdate moves only GUI_Obj3.
            GUI_Obj3.GetComponent<GUITexture>().texture = activeTextures[texture];

            GUI_Obj2.GetComponent<GUITexture>().texture = null;

            GUI_Obj1.GetComponent<GUITexture>().texture = null;

            Transform displayPos = target.transform.Find("DisplayPos");
            if (displayPos != null)
            {
                updateTextPosition = displayPos.position;
            }
            else
            {
                updateTextPosition = target.transform.position + Default2DOffsetVector;
            }

            Tooltip.GetComponent<GUIText>().text = Data.aObj[int.Parse(target.name), 6];

            Tooltip.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorTT;

            Vector3 viewportPosition = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorSymbolVert;

            // Keeps the projected x and y but fixes z at 2, which sets the draw order of the GUI
            // element.
            GUI_Obj3.transform.position = new Vector3(viewportPosition.x, viewportPosition.y, 2);

            GUI_Obj2.transform.position = new Vector3(1000, 0, 0);

            GUI_Obj1.transform.position = new Vector3(1000, 0, 0);

            updateText = true;
        }
    }

    /// <summary>
    /// Takes the text from the caller's name and action instead of Data.aObj, and applies the given
    /// font size.
    /// </summary>
    public override void Set(GameObject obj, string objName, string objAction, int buttonIndex, int size)
    {
        Transform displayPos = obj.transform.Find("DisplayPos");
        if (displayPos != null)
        {
            updateTextPosition = displayPos.position;
        }
        else
        {
            // Uses the 2D default offset whatever DisplayIn3D says.
            updateTextPosition = obj.transform.position + Default2DOffsetVector;
        }

        objectName = objName;
        Tooltip.GetComponent<GUIText>().fontSize = size;
        UpdateInteractionTitle(objAction);

        Tooltip.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorTT;
        updateText = true;
    }

    /// <summary>
    /// Passes everything except tt_title on to the other overload.
    /// </summary>
    public override void Set(GameObject obj, string tt_title, string objName, string objAction, int buttonIndex, int size)
    {
        Set(obj, objName, objAction, buttonIndex, size);
    }

    /// <summary>
    /// Shows up to two icons; an index of -1 leaves that side empty.
    /// </summary>
    public void Display(GameObject target, int textureLeft, int textureRight)
    {
        if (DisplayIn3D)
        {
            if (textureLeft != -1)
            {
                LeftSign.SetActive(true);
                LeftSign.GetComponent<Renderer>().material.mainTexture = activeTextures[textureLeft];
            }
            else
            {
                LeftSign.SetActive(false);
            }

            if (textureRight != -1)
            {
                RightSign.SetActive(true);
                RightSign.GetComponent<Renderer>().material.mainTexture = activeTextures[textureRight];
            }
            else
            {
                RightSign.SetActive(false);
            }

            CenterSign.SetActive(false);

            Transform displayPos = target.transform.Find("DisplayPos");
            if (displayPos != null)
            {
                gameObject.transform.position = displayPos.position;
            }
            else
            {
                gameObject.transform.position = target.transform.position + DefaultOffsetVector;
            }

            gameObject.GetComponent<Billboard>().update = true;

            Tooltip.GetComponent<GUIText>().text = Data.aObj[int.Parse(target.name), 6];

            updateTextPosition = gameObject.transform.position + OffsetVectorTT;

            Tooltip.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition);
            updateText = true;
        }
        else
        {
            Transform displayPos = target.transform.Find("DisplayPos");
            if (displayPos != null)
            {
                updateTextPosition = displayPos.position;
            }
            else
            {
                updateTextPosition = target.transform.position + Default2DOffsetVector;
            }

            Tooltip.GetComponent<GUIText>().text = Data.aObj[int.Parse(target.name), 6];

            Tooltip.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorTT;

            // With both icons present they are split around the anchor, e.g. anchor (0.5, 0.5),
            // Vert (0, 0.1, 0) and Horiz (0.05, 0, 0) give left (0.45, 0.6) and right (0.55, 0.6).
            if (textureLeft != -1 && textureRight != -1)
            {
                GUI_Obj3.GetComponent<GUITexture>().texture = null;

                GUI_Obj1.GetComponent<GUITexture>().texture = activeTextures[textureLeft];
                GUI_Obj2.GetComponent<GUITexture>().texture = activeTextures[textureRight];

                GUI_Obj1.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorSymbolVert - OffsetVectorSymbolHoriz;

                GUI_Obj2.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorSymbolVert + OffsetVectorSymbolHoriz;
            }
            else
            {
                // With one icon it goes into the centre slot; with neither, the centre slot is
                // cleared and no icon shows.
                if (textureLeft != -1)
                {
                    GUI_Obj3.GetComponent<GUITexture>().texture = activeTextures[textureLeft];
                }
                else if (textureRight != -1)
                {
                    GUI_Obj3.GetComponent<GUITexture>().texture = activeTextures[textureRight];
                }
                else
                {
                    GUI_Obj3.GetComponent<GUITexture>().texture = null;
                }

                Vector3 viewportPosition = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorSymbolVert;

                GUI_Obj3.transform.position = new Vector3(viewportPosition.x, viewportPosition.y, 2);

                GUI_Obj1.GetComponent<GUITexture>().texture = null;
                GUI_Obj1.transform.position = new Vector3(1000, 0, 0);

                GUI_Obj2.GetComponent<GUITexture>().texture = null;
                GUI_Obj2.transform.position = new Vector3(1000, 0, 0);
            }

            updateText = true;
        }
    }

    /// <summary>
    /// Clears icons, text and tracking; 3D mode also stops the billboard and reparents this object
    /// under RootObj.
    /// </summary>
    public override void Hide()
    {
        if (DisplayIn3D)
        {
            LeftSign.SetActive(false);
            RightSign.SetActive(false);
            CenterSign.SetActive(false);
            gameObject.GetComponent<Billboard>().update = false;
            gameObject.transform.parent = RootObj.transform;
            updateText = false;
            Tooltip.GetComponent<GUIText>().text = string.Empty;
        }
        else
        {
            GUI_Obj1.transform.position = new Vector3(1000, 0, 0);
            GUI_Obj1.GetComponent<GUITexture>().texture = null;

            GUI_Obj2.GetComponent<GUITexture>().texture = null;
            GUI_Obj2.transform.position = new Vector3(1000, 0, 0);

            GUI_Obj3.GetComponent<GUITexture>().texture = null;
            GUI_Obj3.transform.position = new Vector3(1000, 0, 0);

            updateText = false;
            Tooltip.GetComponent<GUIText>().text = string.Empty;
        }
    }

    /// <summary>
    /// Keyboard and touch control both use keyboardSigns; any other scheme uses controllerSigns.
    /// Call again after the control scheme changes.
    /// </summary>
    public override void CheckForOptions()
    {
        if (Options.isKeyboardControl())
        {
            activeTextures = keyboardSigns;
        }
        else if (Options.isTouchControl())
        {
            activeTextures = keyboardSigns;
        }
        else
        {
            activeTextures = controllerSigns;
        }
    }

    /// <summary>
    /// Runs after every Update of the frame, so the projection uses positions set during that
    /// frame.
    /// </summary>
    public void LateUpdate()
    {
        if (updateText)
        {
            // Clearing the selection hides the display on the next frame.
            if ((Data.objectSelectionScript.SelectedObject == null))
            {
                Hide();
            }
            else
            {
                if (DisplayIn3D)
                {
                    // 3D mode projects this object's own position through the CameraManager's
                    // active camera, while 2D mode uses Camera.main and updateTextPosition.
                    Tooltip.transform.position = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(gameObject.transform.position + OffsetVectorTT);
                }
                else
                {
                    Tooltip.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorTT;

                    // Only slots holding a texture are moved; empty slots stay parked off screen.
                    if (GUI_Obj1.GetComponent<GUITexture>().texture != null)
                    {
                        GUI_Obj1.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorSymbolVert - OffsetVectorSymbolHoriz;
                    }

                    if (GUI_Obj3.GetComponent<GUITexture>().texture != null)
                    {
                        Vector3 viewportPosition = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorSymbolVert;

                        GUI_Obj3.transform.position = new Vector3(viewportPosition.x, viewportPosition.y, 2);
                    }

                    if (GUI_Obj2.GetComponent<GUITexture>().texture != null)
                    {
                        GUI_Obj2.transform.position = Camera.main.WorldToViewportPoint(updateTextPosition) + OffsetVectorSymbolVert + OffsetVectorSymbolHoriz;
                    }
                }
            }
        }
    }

    /// <summary>
    /// An empty action shows only the name; otherwise, e.g. "Door" and "Open" become "Door\nOpen".
    /// </summary>
    public override void UpdateInteractionTitle(string newString)
    {
        if (newString == string.Empty)
        {
            Tooltip.GetComponent<GUIText>().text = objectName;
        }
        else
        {
            Tooltip.GetComponent<GUIText>().text = objectName + "\n" + newString;
        }
    }


}
