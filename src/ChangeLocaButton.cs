/*
 * A clickable control that cycles through the languages available for one named content and shows
 * the active one as a GUIText label or as a texture pair. The serialized parallel keys/values
 * lists are rebuilt into a dictionary at Start. UpdateLocas regenerates those lists from the
 * LocalizationData asset, keeping existing representations by alias. Each click advances an index
 * through the dictionary's enumeration order and calls SetLanguage. UpdateRepresentation then
 * reads the active alias back from LocalizationOptionsManager and displays it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Localization;

public class ChangeLocaButton : MonoBehaviour {

	public Dictionary<string, LocaRepresentation> representations;
	[HideInInspector]
	public List<string> keys;
	[HideInInspector]
	public List<LocaRepresentation> values;

	public string contentName;

	public GUIText text;
	
	public Texture2D activeNormal;
	public Texture2D activeHighlight;
	
	private int activeIndex;
	
	// Use this for initialization
	void Start () {
	
		representations = new Dictionary<string, LocaRepresentation>();
		// keys and values must have equal length and unique keys: a shorter values list throws an
		// index error, and a duplicate key makes Add throw.
		for(int i = 0; i < keys.Count; i++)
			representations.Add(keys[i], values[i]);
		
		int index = 0;
		string alias = LocalizationOptionsManager.GetAliasOfActiveContent(contentName);
		// Finds the position of the active alias in enumeration order; if no key matches,
		// activeIndex keeps its previous value, zero on a fresh component.
		foreach (string key in representations.Keys)
		{
			if(key == alias)
				activeIndex = index;
				
			index++;
		}
		
		UpdateRepresentation();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnMouseUp()
	{
		// Wraps around: with three entries, index 2 goes back to 0.
		if(activeIndex == representations.Count - 1)
			activeIndex = 0;
		else
			activeIndex++;
		
		int index = 0;
		// Only the key at position activeIndex triggers SetLanguage, with that representation's
		// language.
		foreach(string key in representations.Keys)
		{
			if(index == activeIndex)
				LocalizationOptionsManager.SetLanguage(contentName, representations[key].language);
			
			index++;
		}
		
		UpdateRepresentation();
	}
	
	public void UpdateRepresentation()
	{
		// Throws KeyNotFoundException if the manager's active alias is not one of the keys.
		LocaRepresentation activeRepre = representations[LocalizationOptionsManager.GetAliasOfActiveContent(contentName)];
		if(text != null)
		{
			text.text = activeRepre.language.ToString();
		}
		else
		{
			activeNormal = activeRepre.normalTexture;
			activeHighlight = activeRepre.highlightTexture;
			
			// Without a GUIText, the object needs a GUITexture component, which shows the normal
			// texture.
			GetComponent<GUITexture>().texture = activeNormal;
		}
	}
	
	public void UpdateLocas()
	{
		LocalizationData data =  (LocalizationData)Resources.Load("GamePrefs/LMData");
		
		List<string> oldKeys = keys;
		
		keys = new List<string>();
		Dictionary<string, LocaContent> contents = new Dictionary<string, LocaContent>();
		
		for(int i = 0; i < data.keys.Count; i++)
			contents.Add(data.keys[i], data.values[i]);
		
		LocaContent content = contents[contentName];
		List<LocaRepresentation> validValues = new List<LocaRepresentation>();
		
		bool[] isValid = content.languagesSupported;
		
		// The "none" entry always comes first when the content allows no language.
		if(content.noLanguagePossible)
		{
			keys.Add("none");
			
			if(oldKeys.Contains("none"))
				validValues.Add(values[oldKeys.IndexOf("none")]);
			else
				validValues.Add(new LocaRepresentation(LocaLanguage.None));
		}
		
		// languagesSupported is indexed in parallel with supportedLanguages, so it must be at
		// least as long or this throws.
		for(int i = 0; i < data.supportedLanguages.Count; i++)
		{
			if(isValid[i])
			{
				keys.Add(data.supportedLanguages[i].alias);
		
				// An existing representation is reused by matching alias, so its textures survive;
				// a new alias gets a representation with only its language set.
				if(oldKeys.Contains(data.supportedLanguages[i].alias))
					validValues.Add(values[oldKeys.IndexOf(data.supportedLanguages[i].alias)]);
				else
					validValues.Add(new LocaRepresentation(data.supportedLanguages[i].language));
			}
		}
		
		values = validValues;
		
	}
}
