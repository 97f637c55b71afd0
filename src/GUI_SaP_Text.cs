using UnityEngine;

/// <summary> Scales the font size of a GUIText like its reference object (GUI_SaP_ObjRelative) or, without one, to the screen height. </summary>
public class GUI_SaP_Text : MonoBehaviour
{
	public GUI_SaP_ObjRelative referenceObject;
	/// <summary> Screen height the font size was made for </summary>
	public float referenceHeight = 768f;
	[HideInInspector]
	public int baseFontSize = -1;

	void Start()
	{
		Adjust();
	}

	public void Adjust()
	{
		GUIText guiText = GetComponent<GUIText>();
		// -1 means "not read yet": the editor's size is kept once, so each Adjust scales from it
		// (20 at a height of 1536 gives 40) rather than compounding
		if (baseFontSize < 0)
		{
			baseFontSize = guiText.fontSize;
		}
		if (referenceObject && !referenceObject.adjusted)
		{
			// the reference adjusts first so its scaleFactor is current
			referenceObject.AdjustGUI();
		}
		float factor = referenceObject ? referenceObject.scaleFactor : Screen.height / referenceHeight;
		guiText.fontSize = Mathf.RoundToInt(baseFontSize * factor);
	}
}
