/*
 * Checks that a parameterized term on a TextMeshPro label shows in English and then changes to
 * French as soon as the language changes; the finally block puts English back for later tests.
 */
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void TermWithParameterOnTextMeshProFollowsTheLanguage()
	{
		Headless.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Localization.ChangeLanguageByLanguageCode("en");
		try
		{
			GameObject label = new GameObject("StrikeCount");
			TextMeshPro text = label.AddComponent<TextMeshPro>();

			Localization.SetTerm("BombBinder/txtStrikeCount", label);
			Localization.SetParameter("STRIKE_COUNT", "2", label);
			// One step runs before the first check, but the French text is checked with no step.
			Headless.Step();
			Assert.Equal("2 strikes", text.text);

			Localization.ChangeLanguageByLanguageCode("fr");
			Assert.Equal("2 erreurs", text.text);
		}
		finally
		{
			Localization.ChangeLanguageByLanguageCode("en");
		}
	}
}
