/*
 * Serializable visual form of one language choice: a text, normal and highlight textures, and a
 * language. Each constructor sets only its own fields, so the texture constructor leaves language
 * at the enum's zero value.
 */
using System;
using UnityEngine;

namespace Localization
{
	[Serializable]
	public class LocaRepresentation
	{
		public Texture2D normalTexture;
		public Texture2D highlightTexture;
		public string text;
		public LocaLanguage language;
		
		public LocaRepresentation()
		{
		}
		
		public LocaRepresentation(LocaLanguage _language)
		{
			language = _language;
		}
		
		public LocaRepresentation(string _text, Texture2D _normalTexture, Texture2D _highlightTexture)
		{
			text = _text;
			normalTexture = _normalTexture;
			highlightTexture = _highlightTexture;
		}
	}

}
