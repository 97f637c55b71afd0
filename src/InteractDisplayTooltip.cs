using UnityEngine;
using System.Collections.Generic;

/// <summary> Shows the name of the selected object as a tooltip (TooltipManager) at the object or at the mouse. </summary>
public class InteractDisplayTooltip : InteractDisplay
{
    public enum TooltipPosition { Object, Mouse }
    public TooltipPosition tooltipPosition = TooltipPosition.Mouse;
    /// <summary> Name of the tooltip of the selected object </summary>
    public string tooltipName = "InteractTT";
    /// <summary> Viewport offset of the tooltip from the mouse or the object </summary>
    public Vector3 offset = new Vector3(0, 0.05f, 0);

    private List<string> shownTooltips = new List<string>();
    private GameObject target;
    private string targetText;
    private int targetSize;

    public override void Initialize()
    {
        CheckForOptions();
    }

    public override void Set(GameObject obj, string objName, string objAction, int buttonIndex, int size)
    {
        target = obj;
        targetText = objName;
        targetSize = size;
        Set(obj, tooltipName, objName, objAction, buttonIndex, size);
    }

    public override void Set(GameObject obj, string tt_title, string objName, string objAction, int buttonIndex, int size)
    {
        Data.tooltipManager.CreateTooltip(tt_title, objName, GetViewportPosition(obj), size, obj);
        if (!shownTooltips.Contains(tt_title))
        {
            shownTooltips.Add(tt_title);
        }
    }

    public override void Hide()
    {
        foreach (string tooltip in shownTooltips)
        {
            Data.tooltipManager.DestroyTooltip(tooltip);
        }
        shownTooltips.Clear();
        target = null;
    }

    public override void CheckForOptions()
    {
        if (Options.isGamepadControl())
        {
            tooltipPosition = TooltipPosition.Object;
        }
        else
        {
            tooltipPosition = TooltipPosition.Mouse;
        }
    }

    public override void UpdateInteractionTitle(string newString)
    {
    }

    /// <summary> The tooltip of the selected object follows the mouse or the object. </summary>
    void LateUpdate()
    {
        if (target != null)
        {
            Data.tooltipManager.CreateTooltip(tooltipName, targetText, GetViewportPosition(target), targetSize, target);
        }
    }

    private Vector3 GetViewportPosition(GameObject obj)
    {
        if (tooltipPosition == TooltipPosition.Mouse)
        {
            return Data.mouse.cursorPositionRelative + offset;
        }
        Vector3 viewport = CameraManager.ActiveCamSetting.GetComponent<Camera>().WorldToViewportPoint(obj.transform.position) + offset;
        return new Vector3(viewport.x, viewport.y, 0);
    }
}
