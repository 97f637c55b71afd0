using UnityEngine;

/// <summary> Button of a MenuSystemInterface. Its action is a MenuButtonAction on the same object. The mouse over the button selects it. </summary>
[AddComponentMenu("Menu/Menu Button")]
public class MenuButton : MonoBehaviour
{
	/// <summary> Blocks the mouse selection of all menu buttons (e.g. while another canvas is open). </summary>
	public static bool blocked = false;

	/// <summary> Place of the button in the Buttons of its menu. </summary>
	public int index;
	/// <summary> Directions go to the given neighbours instead of the next/previous button. </summary>
	public bool forceDirection = false;
	public MenuButton leftDirection;
	public MenuButton rightDirection;
	public MenuButton upDirection;
	public MenuButton downDirection;

	public Texture2D highlightTexture;
	private Texture2D normalTexture;

	public void Highlight()
	{
		GUITexture guiTexture = GetComponent<GUITexture>();
		if (guiTexture && highlightTexture != null && guiTexture.texture != highlightTexture)
		{
			normalTexture = (Texture2D)guiTexture.texture;
			guiTexture.texture = highlightTexture;
		}
	}

	public void DeHighlight()
	{
		GUITexture guiTexture = GetComponent<GUITexture>();
		if (guiTexture && highlightTexture != null && guiTexture.texture == highlightTexture)
		{
			guiTexture.texture = normalTexture;
		}
	}

	void OnMouseEnter()
	{
		if (blocked || !enabled || !Data.menuSystem)
		{
			return;
		}
		if (index < Data.menuSystem.Buttons.Length && Data.menuSystem.Buttons[index] == this && (!Data.menuSystem.selected || Data.menuSystem.selectionPointer != index))
		{
			Data.menuSystem.SetPointer(index);
		}
	}
}
