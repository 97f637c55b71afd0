using UnityEngine;

/// <summary> Icon of a click event; a click on it (Click game state) is the input "action". </summary>
public class ClickActionButton : MonoBehaviour
{
    public ClickAction.Inputs action = ClickAction.Inputs.ButtonOne;
}
