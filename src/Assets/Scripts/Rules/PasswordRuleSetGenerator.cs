/*
 * Supplies 35 localization terms for the password words and builds a PasswordRuleSet from them.
 * Before returning the set, it checks every term in the current language. Each word is uppercased
 * with the current culture, as PasswordRuleSet does, and must have NUM_CHARACTERS characters drawn
 * only from the localized character list. The first word that breaks a rule throws an exception
 * naming the language code, the term and the text.
 */
using System.Collections.Generic;
using System;
using I2.Loc;
using System.Globalization;

namespace Assets.Scripts.Rules
{
	public class PasswordRuleSetGenerator : AbstractRuleSetGenerator
	{
		private static List<string> possibleTerms = new List<string>
		{
			"PasswordComponent/rule_Option01",
			"PasswordComponent/rule_Option02",
			"PasswordComponent/rule_Option03",
			"PasswordComponent/rule_Option04",
			"PasswordComponent/rule_Option05",
			"PasswordComponent/rule_Option06",
			"PasswordComponent/rule_Option07",
			"PasswordComponent/rule_Option08",
			"PasswordComponent/rule_Option09",
			"PasswordComponent/rule_Option10",
			"PasswordComponent/rule_Option11",
			"PasswordComponent/rule_Option12",
			"PasswordComponent/rule_Option13",
			"PasswordComponent/rule_Option14",
			"PasswordComponent/rule_Option15",
			"PasswordComponent/rule_Option16",
			"PasswordComponent/rule_Option17",
			"PasswordComponent/rule_Option18",
			"PasswordComponent/rule_Option19",
			"PasswordComponent/rule_Option20",
			"PasswordComponent/rule_Option21",
			"PasswordComponent/rule_Option22",
			"PasswordComponent/rule_Option23",
			"PasswordComponent/rule_Option24",
			"PasswordComponent/rule_Option25",
			"PasswordComponent/rule_Option26",
			"PasswordComponent/rule_Option27",
			"PasswordComponent/rule_Option28",
			"PasswordComponent/rule_Option29",
			"PasswordComponent/rule_Option30",
			"PasswordComponent/rule_Option31",
			"PasswordComponent/rule_Option32",
			"PasswordComponent/rule_Option33",
			"PasswordComponent/rule_Option34",
			"PasswordComponent/rule_Option35",
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			PasswordRuleSet rules = new PasswordRuleSet(possibleTerms);
			CultureInfo culture = LocalizationManager.CurrentCulture;

			// The character list is rebuilt here with the same steps as the PasswordRuleSet
			// constructor, so validation checks against the same alphabet the columns use.
			string charList = Localization.GetLocalizedString("PasswordComponent/rule_characterList").Replace(" ", string.Empty).ToUpper(culture);
			var charListList = new List<char>(charList.ToCharArray());

			foreach (string term in possibleTerms)
			{
				string str = Localization.GetLocalizedString(term).ToUpper(culture);

				foreach (char charFromString in str)
				{
					// This length check sits inside the character loop, so it runs once per
					// character. An empty localized string has no characters and therefore passes
					// both checks.
					if (str.Length != PasswordRuleSet.NUM_CHARACTERS)
					{
						throw new Exception(string.Format("Language: [{0}] Term {1}: \"{2}\" has {3} characters but MUST have {4}", LocalizationManager.CurrentLanguageCode, term, str, str.Length, PasswordRuleSet.NUM_CHARACTERS));
					}
					if (!charListList.Contains(charFromString))
					{
						throw new Exception(string.Format("Language: [{0}] Term {1}: \"{2}\" has character '{3}' which is not present in PasswordComponent/rule_characterList!", LocalizationManager.CurrentLanguageCode, term, str, charFromString));
					}
				}

			}

			return rules;
		}

	}
}
