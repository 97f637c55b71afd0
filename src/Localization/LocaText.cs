/*
 * Serializable pair of a language name and the text shown for it; the language is hidden in the
 * Inspector.
 */
using System;
using UnityEngine;

namespace Localization
{
	[Serializable]
	public class LocaText
	{
		[HideInInspector]
		public string language;
		public string text;
		
		public LocaText(string _language, string _text)
		{
			language = _language;
			text = _text;
		}
	}

}
