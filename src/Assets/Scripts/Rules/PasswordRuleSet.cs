/*
 * Builds the letter sets for the five password columns so that only one candidate word, the chosen
 * answer, can be spelled from them. The constructor localizes and uppercases the word list and the
 * alphabet once. GetCharacterValues then fills each column with the whole alphabet and removes
 * letters until no other candidate fits. It trims each column to a fixed size while keeping the
 * answer's letter, and reverses the column order for right-to-left languages.
 */
using System;
using System.Collections.Generic;
using log4net;
using UnityEngine;
using I2.Loc;
using System.Globalization;
using System.Linq;
using Assets.Scripts.Rules;

namespace Assets.Scripts.Rules
{
	public class PasswordRuleSet : AbstractRuleSet
	{
		protected static new readonly ILog logger = LogManager.GetLogger("PasswordRuleset");
		/// <summary>
		/// Holds the localized characters from the character-list term, with spaces removed. Each
		/// column starts as a full copy of this list.
		/// </summary>
		private List<char> alphabet;
		public List<string> possibleWords;
		public List<string> possibleTerms;
		public const int NUM_CHARACTERS = 5;
		/// <summary>
		/// This is the number of letters kept besides the correct one, so a column ends with up to
		/// six.
		/// </summary>
		public int CharactersPerPosition = 5;

		public PasswordRuleSet(List<string> possibleTerms)
		{
			possibleWords = new List<string>();
			this.possibleTerms = new List<string>(possibleTerms);
			CultureInfo culture = LocalizationManager.CurrentCulture;

			// possibleWords is filled in the same order as possibleTerms. GetManualRuleSet relies
			// on this order to pair them by index.
			foreach (string term in possibleTerms)
			{
				string localizedWord = Localization.GetLocalizedString(term).ToUpper(culture);
				possibleWords.Add(localizedWord);
			}

			string charList = Localization.GetLocalizedString("PasswordComponent/rule_characterList").Replace(" ", string.Empty).ToUpper(culture);
			this.alphabet = new List<char>(charList.ToCharArray());

		}

		public string GetWord()
		{
			return possibleWords[UnityEngine.Random.Range(0, possibleWords.Count)];
		}

		public List<List<char>> GetCharacterValues(string correctWord)
		{
			var charValues = new List<List<char>>();

			logger.InfoFormat("Password correct answer: {0}", correctWord);
			AddValues(charValues);
			// Pruning must run before trimming. It only removes letters that differ from the
			// answer, so the answer stays spellable while other words are broken.
			PruneFalseMatches(charValues, correctWord);
			ReduceToCharacterCount(charValues, correctWord);

			if (Localization.IsCurrentLanguageRTL())
			{
				charValues.Reverse();
			}

			return charValues;
		}

		/// <summary>
		/// For each column, this removes the answer's letter and drops random letters until at most
		/// CharactersPerPosition remain. It then adds the answer's letter back and applies Shuffle.
		/// Example: a 26-letter column pruned to 24 becomes 23, then 5, then 6.
		/// </summary>
		private void ReduceToCharacterCount(List<List<char>> charValues, string correctWord)
		{
			for (int i = 0; i < charValues.Count; i++)
			{
				char correctChar = correctWord[i];
				charValues[i].Remove(correctChar);
				while (charValues[i].Count > CharactersPerPosition)
				{
					charValues[i].Remove(charValues[i][UnityEngine.Random.Range(0, charValues[i].Count)]);
				}
				charValues[i].Add(correctChar);
				charValues[i].Shuffle();
			}
		}

		private void AddValues(List<List<char>> charValues)
		{
			for (int i = 0; i < NUM_CHARACTERS; i++)
			{
				var position = new List<char>();
				charValues.Add(position);

				foreach (Char c in alphabet)
				{
					position.Add(c);
				}
			}
		}

		private void PruneFalseMatches(List<List<char>> charValues, string correctWord)
		{
			// False matches are recomputed after every single removal, because one removal can
			// break several words at once. The loop ends when only the answer fits.
			for (var falseMatches = GetFalseMatches(charValues, correctWord); falseMatches.Count > 0; falseMatches = GetFalseMatches(charValues, correctWord))
			{
				string falseMatch = falseMatches[0];
				List<int> falseCharIndexes = GetIncorrectCharPositions(falseMatch, correctWord);
				if (falseCharIndexes.Count > 0)
				{
					// The chosen position is one where this word differs from the answer, so the
					// removed letter is never one the answer needs at that position.
					int i = falseCharIndexes[UnityEngine.Random.Range(0, falseCharIndexes.Count)];
					char falseChar = falseMatch[i];
					charValues[i].Remove(falseChar);
				}
				else
				{
					logger.Error("Password and incorrect match were the same.");
				}
			}
		}

		private List<int> GetIncorrectCharPositions(string word, string correct)
		{
			var positions = new List<int>();

			for (int i = 0; i < word.Length; i++)
			{
				if (word[i] != correct[i])
				{
					positions.Add(i);
				}
			}

			return positions;
		}

		private List<string> GetFalseMatches(List<List<char>> charValues, string correctWord)
		{
			var falseMatches = GetMatches(charValues);

			if (falseMatches.Contains(correctWord))
			{
				// RemoveAll drops every copy of the answer, including duplicates in the word list.
				falseMatches.RemoveAll(w => w == correctWord);
			}
			else
			{
				logger.Error("Correct word not present in password spinners");
			}

			return falseMatches;
		}

		private List<string> GetMatches(List<List<char>> charValues)
		{
			var wordMatches = new List<string>();

			// For each word, check each letter against charValues to see if it's valid
			foreach (var word in this.possibleWords)
			{
				char[] charArr = word.ToCharArray();
				var bValid = true;
				// Only the first charValues.Count letters of a word are checked, so each word must
				// be at least that long.
				for (var wordCharIndex = 0; wordCharIndex < charValues.Count; wordCharIndex++)
				{
					var bCharMatch = false;
					for (var valueCharIndex = 0; valueCharIndex < charValues[wordCharIndex].Count; valueCharIndex++)
					{
						// A column that holds exactly one character counts as a match for any
						// letter.
						if (charValues[wordCharIndex][valueCharIndex] == charArr[wordCharIndex] ||
							charValues[wordCharIndex].Count == 1)
						{
							// We found it! Time to check the next as quickly as possible
							bCharMatch = true;
							break;
						}
					}

					if (!bCharMatch)
					{
						// This letter is not valid for this word, we can exit
						bValid = false;
						break;
					}
				}

				// If all characters of this word are in charValues, store it away!
				if (bValid)
				{
					wordMatches.Add(word);
				}
			}

			return wordMatches;
		}

		/// <summary>
		/// Collects the distinct characters at one position across the given words, in the order
		/// they are first seen.
		/// </summary>
		private List<char> GetCharactersInPosition(List<string> matches, int position)
		{
			var charList = new List<char>();

			foreach (var match in matches)
			{
				char c = match.ToCharArray()[position];
				if(!charList.Contains(c))
				{
					charList.Add(c);
				}
			}
			return charList;
		}

		public override string ToString()
		{
			return "Possibilities: " + String.Join(", ", this.possibleWords.ToArray());
		}

		/// <summary>
		/// Runs 1000 random rounds. It logs a failure and stops at the first round where the
		/// columns spell anything other than the answer alone.
		/// </summary>
		public void TestRuleSet()
		{
			for (int i = 0; i < 1000; i++)
			{
				var correctWord = GetWord();
				var characters = GetCharacterValues(correctWord);
				var matches = GetMatches(characters);
				if (matches.Count == 1 && matches[0] == correctWord)
				{
					continue;
				}

				logger.InfoFormat("Password rules failed {0} {1}", correctWord, matches.Count);
				return;
			}

			logger.Info("Password rules success");
		}

        public object GetManualRuleSet()
        {
            var manualRuleSet = new ManualPasswordRuleSet();
            manualRuleSet.Terms = new List<string>(possibleTerms);

            for (int i = 0; i < possibleTerms.Count; i++)
            {
                // Dictionary.Add throws on a repeated term. The values are the words in the
                // current language, uppercased.
                manualRuleSet.EnglishStrings.Add(possibleTerms[i], possibleWords[i]);
            }
            return manualRuleSet;
        }

        public class ManualPasswordRuleSet
        {
            public List<string> Terms = new List<string>();
            public Dictionary<string, string> EnglishStrings = new Dictionary<string, string>();
        }
    }
}
