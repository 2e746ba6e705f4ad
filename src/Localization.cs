using System.Collections.Generic;
using I2.Loc;
using log4net;
using UnityEngine;

/// <summary>
/// The game's front to I2 Localization: puts terms and parameters on the Localize components of
/// text objects, looks terms up and switches the language.
/// </summary>
public static class Localization
{
	private static ILog logger = LogManager.GetLogger(typeof(Localization));

	public const string LANGUAGE_DISPLAY_NAME_TERM = "General/languageDisplayName";

	/// <summary>
	/// The translation being applied, readable and changeable inside a Localize callback.
	/// </summary>
	public static string MainTranslation
	{
		get { return Localize.MainTranslation; }
		set { Localize.MainTranslation = value; }
	}

	/// <summary>
	/// The term being localized, inside a Localize callback.
	/// </summary>
	public static string CallBackTerm
	{
		get { return Localize.CallBackTerm; }
	}

	/// <summary>
	/// Gives the object's Localize component the term; the text updates at once.
	/// </summary>
	public static void SetTerm(string term, GameObject go)
	{
		Localize localize = GetLocalize(go);
		localize.SetTerm(term);
	}

	public static string GetTerm(GameObject go)
	{
		Localize localize = go.GetComponent<Localize>();
		return localize != null ? localize.Term : null;
	}

	/// <summary>
	/// Sets the {[name]} parameter for the object's text and re-localizes it. The value may be a
	/// term, which is then shown translated.
	/// </summary>
	public static void SetParameter(string name, string value, GameObject go)
	{
		LocalizationParamsManager paramsManager = go.GetComponent<LocalizationParamsManager>();
		if (paramsManager == null)
		{
			paramsManager = go.AddComponent<LocalizationParamsManager>();
		}
		paramsManager.SetParameterValue(name, value, true);
	}

	/// <summary>
	/// The term's text in the current language, or null when the term has none.
	/// </summary>
	public static string GetLocalizedString(string term, bool fixForRTL = false)
	{
		string translation = LocalizationManager.GetTranslation(term, fixForRTL);
		if (translation == null)
		{
			logger.DebugFormat("No translation for term \"{0}\" in language {1}", term, LocalizationManager.CurrentLanguageCode);
		}
		return translation;
	}

	public static string GetCurrentLanguageCode()
	{
		return LocalizationManager.CurrentLanguageCode;
	}

	public static List<string> GetAllLanguageCodes()
	{
		return LocalizationManager.GetAllLanguagesCode(true, true);
	}

	/// <summary>
	/// One choice per language, named in that language itself.
	/// </summary>
	public static List<LanguageChoice> GetAllLanguageChoices()
	{
		List<LanguageChoice> choices = new List<LanguageChoice>();
		foreach (string code in GetAllLanguageCodes())
		{
			string displayName = LocalizationManager.GetTranslation(LANGUAGE_DISPLAY_NAME_TERM, true, 0, true, false, null, code);
			choices.Add(new LanguageChoice
			{
				Code = code,
				DisplayName = displayName ?? LocalizationManager.GetLanguageFromCode(code),
				IsBeta = false
			});
		}
		return choices;
	}

	/// <summary>
	/// Switches the language and re-localizes every live text; remembered for the next start when
	/// asked.
	/// </summary>
	public static void ChangeLanguageByLanguageCode(string languageCode, bool rememberLanguage = false)
	{
		if (!GetAllLanguageCodes().Contains(languageCode))
		{
			logger.ErrorFormat("Cannot change to unknown language code \"{0}\"", languageCode);
			return;
		}
		logger.InfoFormat("Changing language to {0}", languageCode);
		LocalizationManager.SetLanguageAndCode(LocalizationManager.GetLanguageFromCode(languageCode), languageCode, rememberLanguage);
	}

	public static bool IsCurrentLanguageRTL()
	{
		return LocalizationManager.IsRight2Left;
	}

	public static string ApplyRTLFix(string text)
	{
		return LocalizationManager.ApplyRTLfix(text);
	}

	/// <summary>
	/// The characters in reverse order.
	/// </summary>
	public static string ReverseWord(string word)
	{
		if (word == null)
		{
			return null;
		}
		char[] characters = word.ToCharArray();
		System.Array.Reverse(characters);
		return new string(characters);
	}

	private static Localize GetLocalize(GameObject go)
	{
		Localize localize = go.GetComponent<Localize>();
		if (localize == null)
		{
			logger.DebugFormat("Adding a Localize component to {0}", go.name);
			localize = go.AddComponent<Localize>();
		}
		return localize;
	}
}
