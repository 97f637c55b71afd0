/*
 * A GUIText holding one text per language alias. Awake rebuilds the dictionary from the serialized
 * parallel lists and sets content to "text" before the base Start looks up the alias; SetContent
 * displays the entry for locaPath.
 */
using UnityEngine;
using Localization;
using System.Collections.Generic;

public class LocalizedText : LocalizedObject
{
	public Dictionary<string, LocaText> texts;
	[HideInInspector]
	public List<string> keys;
	[HideInInspector]
	public List<LocaText> values;
	
	void Awake()
	{
		content = "text";
		texts = new Dictionary<string, LocaText>();
		for(int i = 0; i < keys.Count; i++)
			texts.Add(keys[i], values[i]);
	}
	
	public override void SetContent()
	{
		print(locaPath);
		// Throws KeyNotFoundException if locaPath is not a stored alias.
		GetComponent<GUIText>().text = texts[locaPath].text;		
	}
	
	
	public void UpdateLocas()
	{
		LocalizationData data =  (LocalizationData)Resources.Load("GamePrefs/LMData");
		
		keys = new List<string>();
		List<LocaText> validValues = new List<LocaText>();
		
		for(int i = 0; i < data.supportedLanguages.Count; i++)
		{
			string alias = data.supportedLanguages[i].alias;
			keys.Add(alias);
			
			// Old texts are kept by position, not by alias: with two stored texts and three
			// languages, the third language gets a new empty LocaText.
			if( values != null && values.Count > 0 && values.Count > i)
				validValues.Add(values[i]);
			else
				validValues.Add(new LocaText(data.supportedLanguages[i].language.ToString(), string.Empty));
		}
		
		values = validValues;
	}
}
