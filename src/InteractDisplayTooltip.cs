using UnityEngine;

/// <summary> The display that shows the selected object as a tooltip at the object or at the mouse; Options sets where. </summary>
public class InteractDisplayTooltip : MonoBehaviour
{
    public enum TooltipPosition { Object, Mouse }
    public TooltipPosition tooltipPosition = TooltipPosition.Mouse;
}
