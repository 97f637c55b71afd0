using UnityEngine;

/// <summary>
/// Bar of a menu button for a value option (volume, sensitivity): held left/right change the value of the option in
/// Options.optionTable by step within min and max, then the options are saved and applied. The bar texture shows the value.
/// </summary>
public class MenuOptionBar : MonoBehaviour
{
	/// <summary> Key in Options.optionTable </summary>
	public string optionName;
	public float minValue = 0f;
	public float maxValue = 1f;
	/// <summary> Change per frame of a held direction </summary>
	public float step = 0.01f;
	/// <summary> Bar whose width shows the value </summary>
	public GUITexture bar;
	private float fullWidth = -1f;

	void Start()
	{
		UpdateBar();
	}

	public void InputLeft()
	{
		Change(-step);
	}

	public void InputRight()
	{
		Change(step);
	}

	private void Change(float change)
	{
		Options.Option option = Options.optionTable[optionName] as Options.Option;
		option.Value = Mathf.Clamp(option.Value + change, minValue, maxValue);
		UpdateBar();
		Options.SaveOptions(true);
	}

	private void UpdateBar()
	{
		if (bar)
		{
			if (fullWidth < 0f)
			{
				fullWidth = bar.pixelInset.width;
			}
			Rect inset = bar.pixelInset;
			float value = (Options.optionTable[optionName] as Options.Option).Value;
			bar.pixelInset = new Rect(inset.x, inset.y, fullWidth * Mathf.InverseLerp(minValue, maxValue, value), inset.height);
		}
	}
}
