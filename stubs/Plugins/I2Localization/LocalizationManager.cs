// Stand-in for I2 Localization's LocalizationManager: the current language, term look-up in the language table (src/Assets/Resources/Languages.csv, loaded on first use), {[NAME]} parameters, right-to-left handling and re-localizing the live Localize components.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public delegate void OnLocalizeCallback();

		/// <summary>
		/// Raised after every live Localize component has been re-localized.
		/// </summary>
		public static event OnLocalizeCallback OnLocalizeEvent;

		public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();

		public const string LANGUAGE_PREF_KEY = "I2 Language";
		public const string LANGUAGES_ASSET = "Languages";

		/// <summary>
		/// Codes of the languages written right to left.
		/// </summary>
		private static readonly string[] RTL_CODES = { "ar", "arc", "dv", "fa", "ha", "he", "khw", "ks", "ku", "ps", "ur", "yi" };

		private static LanguageSourceData source;
		private static string mLanguageCode;
		private static CultureInfo mCurrentCulture = CultureInfo.InvariantCulture;
		private static List<ILocalizeTargetDescriptor> mLocalizeTargets = new List<ILocalizeTargetDescriptor>();
		private static List<Localize> liveComponents = new List<Localize>();

		private static bool mIsRight2Left;

		public static bool IsRight2Left
		{
			get
			{
				InitializeIfNeeded();
				return mIsRight2Left;
			}
		}

		static LocalizationManager()
		{
			RegisterTarget(new LocalizeTargetDesc_Type<TMPro.TMP_Text, LocalizeTarget_TextMeshPro_Label>() { Name = "TextMeshPro Label", Priority = 100 });
			RegisterTarget(new LocalizeTargetDesc_Type<TextMesh, LocalizeTarget_UnityStandard_TextMesh>() { Name = "TextMesh", Priority = 100 });
			RegisterTarget(new LocalizeTargetDesc_Type<UnityEngine.UI.Text, LocalizeTarget_UnityUI_Text>() { Name = "Text", Priority = 100 });
		}

		public static LanguageSourceData Source
		{
			get
			{
				InitializeIfNeeded();
				return source;
			}
		}

		public static string CurrentLanguageCode
		{
			get
			{
				InitializeIfNeeded();
				return mLanguageCode;
			}
			set
			{
				SetLanguageAndCode(GetLanguageFromCode(value), value);
			}
		}

		public static CultureInfo CurrentCulture
		{
			get
			{
				InitializeIfNeeded();
				return mCurrentCulture;
			}
		}

		/// <summary>
		/// Reads the language table on first use and starts in the remembered language, else the
		/// table's first one.
		/// </summary>
		private static void InitializeIfNeeded()
		{
			if (source != null)
			{
				return;
			}
			TextAsset asset = Resources.Load(LANGUAGES_ASSET) as TextAsset;
			if (asset == null)
			{
				Debug.LogError("Language table \"" + LANGUAGES_ASSET + "\" not found in Resources");
				source = new LanguageSourceData();
			}
			else
			{
				source = LanguageSourceData.FromCsv(asset.text);
			}
			string code = PlayerPrefs.GetString(LANGUAGE_PREF_KEY, string.Empty);
			if (!source.LanguageCodes.Contains(code))
			{
				code = source.LanguageCodes.Count > 0 ? source.LanguageCodes[0] : string.Empty;
			}
			ApplyLanguage(code);
		}

		private static void ApplyLanguage(string code)
		{
			mLanguageCode = code;
			mIsRight2Left = IsRTL(code);
			try
			{
				mCurrentCulture = string.IsNullOrEmpty(code) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(code);
			}
			catch (CultureNotFoundException)
			{
				mCurrentCulture = CultureInfo.InvariantCulture;
			}
		}

		public static void SetLanguageAndCode(string LanguageName, string LanguageCode, bool RememberLanguage = true, bool Force = false)
		{
			InitializeIfNeeded();
			if (!source.LanguageCodes.Contains(LanguageCode))
			{
				Debug.LogError("Language code \"" + LanguageCode + "\" is not in the language table");
				return;
			}
			if (RememberLanguage)
			{
				PlayerPrefs.SetString(LANGUAGE_PREF_KEY, LanguageCode);
			}
			if (mLanguageCode != LanguageCode || Force)
			{
				ApplyLanguage(LanguageCode);
				LocalizeAll(Force);
			}
		}

		/// <summary>
		/// Both flags are ignored in this stub, which returns every code of the table in table
		/// order; I2 Localization uses them to leave out disabled languages and to reduce codes to
		/// their base language without region.
		/// </summary>
		public static List<string> GetAllLanguagesCode(bool allowRegions = true, bool SkipDisabled = true)
		{
			return new List<string>(Source.LanguageCodes);
		}

		/// <summary>
		/// The language's English name, or the code itself when the name is not known.
		/// </summary>
		public static string GetLanguageFromCode(string Code, bool exactMatch = true)
		{
			if (string.IsNullOrEmpty(Code))
			{
				return Code;
			}
			try
			{
				return CultureInfo.GetCultureInfo(Code).EnglishName;
			}
			catch (CultureNotFoundException)
			{
				return Code;
			}
		}

		public static string GetLanguageCode(string LanguageName)
		{
			foreach (string code in Source.LanguageCodes)
			{
				if (code == LanguageName || GetLanguageFromCode(code) == LanguageName)
				{
					return code;
				}
			}
			return null;
		}

		public static bool IsRTL(string Code)
		{
			if (string.IsNullOrEmpty(Code))
			{
				return false;
			}
			string language = Code.Split('-')[0].ToLowerInvariant();
			return System.Array.IndexOf(RTL_CODES, language) >= 0;
		}

		/// <summary>
		/// The term's text in the current (or the given) language, falling back to the first
		/// language of the table; null when the term has no text.
		/// </summary>
		public static string GetTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true, bool applyParameters = false, GameObject localParametersRoot = null, string overrideLanguage = null)
		{
			InitializeIfNeeded();
			string code = mLanguageCode;
			if (!string.IsNullOrEmpty(overrideLanguage))
			{
				code = GetLanguageCode(overrideLanguage) ?? code;
			}
			string translation = source.GetTranslation(Term, source.LanguageCodes.IndexOf(code));
			if (translation == null)
			{
				translation = source.GetTranslation(Term, 0);
			}
			if (translation == null)
			{
				return null;
			}
			if (applyParameters)
			{
				ApplyLocalizationParams(ref translation, localParametersRoot, true);
			}
			if (FixForRTL && IsRTL(code))
			{
				translation = ApplyRTLfix(translation, maxLineLengthForRTL, ignoreRTLnumbers);
			}
			return translation;
		}

		/// <summary>
		/// Replaces each {[NAME]} with the parameter's value from the object's parameter managers,
		/// else the global ones. A value that is itself a term is translated when allowed.
		/// </summary>
		public static void ApplyLocalizationParams(ref string translation, GameObject root, bool allowLocalizedParameters = true)
		{
			if (translation == null)
			{
				return;
			}
			int start = translation.IndexOf("{[");
			while (start >= 0)
			{
				int end = translation.IndexOf("]}", start + 2);
				if (end < 0)
				{
					break;
				}
				string name = translation.Substring(start + 2, end - start - 2);
				string value = GetParameterValue(name, root);
				if (value == null)
				{
					start = translation.IndexOf("{[", end + 2);
					continue;
				}
				if (allowLocalizedParameters)
				{
					string translatedValue = source != null ? source.GetTranslation(value, source.LanguageCodes.IndexOf(mLanguageCode)) ?? source.GetTranslation(value, 0) : null;
					if (translatedValue != null)
					{
						value = translatedValue;
					}
				}
				translation = translation.Substring(0, start) + value + translation.Substring(end + 2);
				start = translation.IndexOf("{[", start + value.Length);
			}
		}

		private static string GetParameterValue(string name, GameObject root)
		{
			if (root != null)
			{
				foreach (MonoBehaviour behaviour in root.GetComponents<MonoBehaviour>())
				{
					ILocalizationParamsManager manager = behaviour as ILocalizationParamsManager;
					if (manager != null)
					{
						string value = manager.GetParameterValue(name);
						if (value != null)
						{
							return value;
						}
					}
				}
			}
			foreach (ILocalizationParamsManager manager in ParamManagers)
			{
				string value = manager.GetParameterValue(name);
				if (value != null)
				{
					return value;
				}
			}
			return null;
		}

		public static string ApplyRTLfix(string line)
		{
			return ApplyRTLfix(line, 0, true);
		}

		/// <summary>
		/// This stub ignores maxCharacters and ignoreNumbers and hands only the line to
		/// RTLFixer.Fix; in I2 Localization a positive maxCharacters wraps long right-to-left lines
		/// at that length, and ignoreNumbers decides whether digits are kept in their order.
		/// </summary>
		public static string ApplyRTLfix(string line, int maxCharacters, bool ignoreNumbers)
		{
			return RTLFixer.Fix(line);
		}

		public static void RegisterTarget(ILocalizeTargetDescriptor desc)
		{
			for (int i = 0; i < mLocalizeTargets.Count; i++)
			{
				if (mLocalizeTargets[i].Name == desc.Name)
				{
					return;
				}
			}
			mLocalizeTargets.Add(desc);
			mLocalizeTargets.Sort((a, b) => a.Priority.CompareTo(b.Priority));
		}

		internal static ILocalizeTarget CreateTarget(Localize cmp)
		{
			for (int i = 0; i < mLocalizeTargets.Count; i++)
			{
				if (mLocalizeTargets[i].CanLocalize(cmp))
				{
					return mLocalizeTargets[i].CreateTarget(cmp);
				}
			}
			return null;
		}

		internal static void AddLiveComponent(Localize cmp)
		{
			if (!liveComponents.Contains(cmp))
			{
				liveComponents.Add(cmp);
			}
		}

		internal static void RemoveLiveComponent(Localize cmp)
		{
			liveComponents.Remove(cmp);
		}

		/// <summary>
		/// Re-localizes every live Localize component; inactive ones catch up when enabled.
		/// </summary>
		public static void LocalizeAll(bool Force = false)
		{
			List<Localize> components = new List<Localize>(liveComponents);
			foreach (Localize cmp in components)
			{
				if (cmp == null)
				{
					liveComponents.Remove(cmp);
					continue;
				}
				cmp.OnLocalize(Force);
			}
			if (OnLocalizeEvent != null)
			{
				OnLocalizeEvent();
			}
		}
	}
}
