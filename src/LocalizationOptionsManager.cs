/*
 * Tracks, for each content category such as "text" or "graphic", which language is active, and
 * refreshes registered LocalizedObjects when that changes. Init loads the LocalizationData asset
 * and fills contents either from a saved string of "name,alias" pairs separated by '$' or from
 * each category's default language. GetSaveData writes the same format back. SetLanguage changes
 * one category, reloads texts, refreshes objects, saves options, clears asset bundles and, in the
 * main menu, prompts a download for the new alias.
 */
using UnityEngine;
using Localization;
using System;
using System.Collections.Generic;

public static class LocalizationOptionsManager 
{
	public static List<LocalizedObject> permanentLocalizedObjects = new List<LocalizedObject>();
	public static List<LocalizedObject> temporaryLocalizedObjects = new List<LocalizedObject>();
	private static LocalizationData locaData;
	public static Dictionary<string, ActiveContent> contents;
	
	public static void Init(string data)
	{
		Debug.Log("LOCA INITIALIZED");
		locaData = (LocalizationData)Resources.Load("GamePrefs/LMData");
		
		// If the asset is missing, contents is not built here.
		if(locaData != null)
		{
			if(data != string.Empty)
			{
				// Example: "text,de$graphic,en" splits into two entries, each into a name and an
				// alias.
				string[] contentEntries = data.Split("$"[0]);
				contents = new Dictionary<string, ActiveContent>();
				
				for(int i = 0; i < contentEntries.Length; i++)
				{
					string[] contentData = contentEntries[i].Split(","[0]);
					string name = contentData[0];
					// An alias not in supportedLanguages maps to LocaLanguage.None.
					LocaLanguage language = LocalizationOptionsManager.GetLanguageFromAlias(contentData[1]);
					
					contents.Add(name, new ActiveContent(name, language));
					contents[name].alias = contentData[1];
				}
			}
			else
			{
				contents = new Dictionary<string, ActiveContent>();
				for(int i = 0; i < locaData.values.Count; i++)
				{
					string name = locaData.keys[i];
					LocaContent contentInfo = locaData.values[i];
					contents.Add(name, new ActiveContent(name, contentInfo.defaultLanguage));
					contents[name].alias = LocalizationOptionsManager.GetAliasFromLanguage(contentInfo.defaultLanguage);
				}
			}
		}
		
		OptionsGotChanged();
	}
	
	public static void SetLanguage(string content, LocaLanguage language)
	{
		// Returning early skips the text reload, option save and bundle clearing when nothing
		// changes.
		if(language == contents[content].language)
			return;
		
		contents[content].language = language;
		contents[content].alias = LocalizationOptionsManager.GetAliasFromLanguage(language);
		if(content == "text")
		Data.LoadLocalizedTexts();
		OptionsGotChanged();
		if(content == "text")
			(Options.optionTable["Language"] as Options.Option).Value = language == LocaLanguage.German ? 0f : 1f;
		
		Options.SaveOptions(true);
		
		// Bundles are cleared in every game state; only the download prompt is limited to the main
		// menu.
		Data.assetBundleHandler.ClearAllBundles();
		if(Data.gameStateManager.ActiveGameState() != Data.GameState.MainMenu)
			return;
		
		if(Data.loadAssets)
		{
			Data.loadAssets.AlertBeforeDownload(Data.bundlesLoaded[GetAliasFromLanguage(language)], GetAliasFromLanguage(language));
		}
	}
	
	/// <summary>
	/// First match wins; an unsupported language gives an empty alias.
	/// </summary>
	private static string GetAliasFromLanguage(LocaLanguage language)
	{
		for(int i = 0; i < locaData.supportedLanguages.Count; i++)
		{
			if(locaData.supportedLanguages[i].language == language)
				return locaData.supportedLanguages[i].alias;
		}
		
		return string.Empty;
	}
	
	private static LocaLanguage GetLanguageFromAlias(string alias)
	{
		for(int i = 0; i < locaData.supportedLanguages.Count; i++)
		{
			if(locaData.supportedLanguages[i].alias == alias)
				return locaData.supportedLanguages[i].language;
		}
		
		return LocaLanguage.None;
	}
	
	public static bool isActiveContentNone(string content)
	{
		
		return contents[content].language == LocaLanguage.None;
	}
	
	public static string GetAliasOfActiveContent(string content)
	{
		// None reports "none" whatever alias is stored.
		if(contents[content].language == LocaLanguage.None)
			return "none";
		
		
		return contents[content].alias;
	}
	
	public static void OptionsGotChanged()
	{
		Debug.Log("Update");
		// Each object receives the alias of its own content category.
		foreach(LocalizedObject child in permanentLocalizedObjects)
		{
			child.GetLocalizedContent(GetAliasOfActiveContent(child.content));
		}
		
		foreach(LocalizedObject child in temporaryLocalizedObjects)
		{
			child.GetLocalizedContent(GetAliasOfActiveContent(child.content));
		}
	}
	
	public static void RegisterLocalizedObject(LocalizedObject obj, bool permanent)
	{
		if(permanent)
			permanentLocalizedObjects.Add(obj);
		else
			temporaryLocalizedObjects.Add(obj);
	}
	
	public static void ClearTemporaryObjects()
	{
		// A new list replaces the old one, so code still holding the old list keeps its entries.
		temporaryLocalizedObjects = new List<LocalizedObject>();
	}
	
	public static string GetSaveData()
	{
		string endString = string.Empty;
		
		foreach(ActiveContent content in contents.Values)
		{
			endString += content.name + "," + content.alias + "$";
		}
		
		// Drops the trailing '$'; with no contents the string is empty and Substring with length
		// -1 throws.
		endString = endString.Substring(0, endString.Length - 1);
		
		return endString;
	}
}
