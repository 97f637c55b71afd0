/*
 * Serializable record pairing a content name with its chosen language and an alias; the
 * constructor leaves alias unset.
 */
using System;

namespace Localization
{
	[Serializable]
	public class ActiveContent
	{
		public string name;
		public LocaLanguage language;
		public string alias;
		
		public ActiveContent (string _name, LocaLanguage _language)
		{
			name = _name;
			language = _language;
		}
	}
}
