/*
 * Serializable supported-language entry: enum value, alias used as a lookup key, and download
 * flag.
 */
using System;

namespace Localization
{
	[Serializable]
	public class UsedLanguage
	{
		public LocaLanguage language;
		public string alias;
		public bool downloadNeeded;
	}

}
