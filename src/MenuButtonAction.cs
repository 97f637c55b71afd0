using UnityEngine;

/// <summary> Action of a MenuButton, run by the menu on ActionInput. </summary>
public abstract class MenuButtonAction : MonoBehaviour
{
	public abstract void Action();
	public abstract void InputLeft();
	public abstract void InputRight();
	public abstract void GotSelected();
	public abstract void GotDeselected();
	/// <summary> Refreshes the shown state when the menu gets shown. </summary>
	public abstract void UpdateState();
}
