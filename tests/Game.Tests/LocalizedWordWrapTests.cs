using I2.Loc;
using TMPro;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LocalizedWordWrapTests
	{
		/// <summary>
		/// The word-wrap helper hooks its method into the Localize event by name, so a language change sets the text's wrapping from that language's config.
		/// </summary>
		[Fact]
		public void LanguageChangeSetsWrappingFromTheLanguagesConfig()
		{
			Headless.Reset();
			Localization.ChangeLanguageByLanguageCode("en");
			try
			{
				GameObject label = new GameObject("Label");
				label.SetActive(false);
				TextMeshPro text = label.AddComponent<TextMeshPro>();
				label.AddComponent<Localize>().mTerm = "BigButton/rule_abort";
				LocalizedWordWrap wrap = label.AddComponent<LocalizedWordWrap>();
				wrap.DefaultWordWrapEnabled = true;
				wrap.PerLanguageConfigs = new LocalizedWordWrap.LocalizedWordWrapConfig[]
				{
					new LocalizedWordWrap.LocalizedWordWrapConfig() { LanguageCodes = new string[] { "fr" }, WordWrapEnabled = false }
				};
				label.SetActive(true);
				Assert.True(text.enableWordWrapping);

				Localization.ChangeLanguageByLanguageCode("fr");
				Assert.False(text.enableWordWrapping);

				Localization.ChangeLanguageByLanguageCode("en");
				Assert.True(text.enableWordWrapping);
			}
			finally
			{
				Localization.ChangeLanguageByLanguageCode("en");
			}
		}
	}
}
