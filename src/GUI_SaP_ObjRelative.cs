using UnityEngine;

/// <summary> Scales the GUITexture of a GUI object (e.g. a menu button) once to the screen height; texts refer to it (GUI_SaP_Text). </summary>
public class GUI_SaP_ObjRelative : MonoBehaviour
{
	/// <summary> Screen height the pixel inset was made for </summary>
	public float referenceHeight = 768f;
	public bool adjusted = false;
	/// <summary> Factor of the adjustment </summary>
	public float scaleFactor = 1f;

	void Start()
	{
		if (!adjusted)
		{
			AdjustGUI();
		}
	}

	public void AdjustGUI()
	{
		scaleFactor = Screen.height / referenceHeight;
		GUITexture guiTexture = GetComponent<GUITexture>();
		if (guiTexture)
		{
			Rect inset = guiTexture.pixelInset;
			guiTexture.pixelInset = new Rect(inset.x * scaleFactor, inset.y * scaleFactor, inset.width * scaleFactor, inset.height * scaleFactor);
		}
		adjusted = true;
	}
}
