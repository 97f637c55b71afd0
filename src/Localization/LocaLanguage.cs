/*
 * Lists the localization languages German and English; None comes first, so it is the enum's
 * default value.
 */
namespace Localization
{
	public enum LocaLanguage
	{
		None,
		German,
		English
	}
}
