// Stand-in for the PreciseLocale plug-in: the device's locale as language_REGION, e.g. "pt_BR".
using System.Globalization;

public static class PreciseLocale {
	public static string GetLanguageID () { return CultureInfo.CurrentUICulture.Name.Replace('-', '_'); }
}
