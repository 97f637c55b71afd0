using UnityEngine;

/// <summary>
/// Option widget of a menu button: left/right choose the value of the option in Options.optionTable
/// (a bool option toggles, a value option steps through the names) and save and apply the options.
/// </summary>
public class MenuOptionSelection : MonoBehaviour
{
	/// <summary> Key in Options.optionTable </summary>
	public string optionName;
	/// <summary> Shown names of the values 0, 1, 2...; for a bool option: off, on </summary>
	public string[] valueNames = new string[] { "0", "1" };
	/// <summary> Shown names of the values while the text language is English </summary>
	public string[] englishValueNames = new string[] { "0", "1" };
	/// <summary> Text which shows the chosen value </summary>
	public GUIText display;

	/// <summary> The display follows the option also when it is changed elsewhere (e.g. the language by a ChangeLocaButton). </summary>
	void Update()
	{
		UpdateDisplay();
	}

	public void InputLeft()
	{
		Change(-1);
	}

	public void InputRight()
	{
		Change(1);
	}

	private void Change(int direction)
	{
		Options.Option option = Options.optionTable[optionName] as Options.Option;
		if (option.type == Options.OptionType.Bool)
		{
			option.StateIfBool = !option.StateIfBool;
		}
		else
		{
			option.Value = Mathf.Clamp(Mathf.RoundToInt(option.Value) + direction, 0, valueNames.Length - 1);
		}
		UpdateDisplay();
		Options.SaveOptions(true);
	}

	private void UpdateDisplay()
	{
		if (display)
		{
			Options.Option option = Options.optionTable[optionName] as Options.Option;
			int value = option.type == Options.OptionType.Bool ? (option.StateIfBool ? 1 : 0) : Mathf.RoundToInt(option.Value);
			display.text = (LocalizationOptionsManager.GetAliasOfActiveContent("text") == "en" ? englishValueNames : valueNames)[value];
		}
	}
}
