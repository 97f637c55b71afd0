/*
 * Serializable description of one localizable content: its name, its default language (German
 * unless changed), whether a no-language option exists, and per-language support flags, which
 * start empty.
 */
using System;

namespace Localization
{
	[Serializable]
	public class LocaContent
	{
		public string name;
		
		public LocaLanguage defaultLanguage = LocaLanguage.German;
		public bool noLanguagePossible;
		
		public bool[] languagesSupported;
		
		public LocaContent (string _name)
		{
			name = _name;
			languagesSupported = new bool[0];
		}
	}	
}
