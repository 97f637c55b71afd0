/*
 * ScriptableObject asset holding the supported languages and a content table stored as parallel
 * keys/values lists. ChangeLocaButton and LocalizedText load it from Resources and rebuild those
 * lists into dictionaries.
 */
using UnityEngine;
using Localization;
using System.Collections.Generic;

public class LocalizationData : ScriptableObject {

	public List<Localization.UsedLanguage> supportedLanguages = new List<Localization.UsedLanguage>();
	
	public List<string> keys;
	public List<LocaContent> values;
	
	public LocalizationData()
	{
		supportedLanguages = new List<Localization.UsedLanguage>();
		keys = new List<string>();
		values = new List<LocaContent>();
	}
}
