using UnityEngine;

/// <summary> Base of the displays of the selected object (name and interaction), driven by the ObjectSelectionScript. </summary>
public abstract class InteractDisplay : MonoBehaviour
{
    public abstract void Initialize();
    /// <summary> Shows the object's name and action (buttonIndex: 0 for the mouse). </summary>
    public abstract void Set(GameObject obj, string objName, string objAction, int buttonIndex, int size);
    /// <summary> Shows the object's name and action under its own tooltip title (several at once). </summary>
    public abstract void Set(GameObject obj, string tt_title, string objName, string objAction, int buttonIndex, int size);
    public abstract void Hide();
    /// <summary> Adapts the display to the control settings. </summary>
    public abstract void CheckForOptions();
    public abstract void UpdateInteractionTitle(string newString);
}
