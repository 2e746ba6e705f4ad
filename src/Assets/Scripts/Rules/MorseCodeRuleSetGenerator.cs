/*
 * Builds the Morse code rule set: a dot-dash signal list for each letter and digit, and a map from
 * sixteen distinct frequencies to word terms. Default rules pair the fixed frequencies in order
 * with the first sixteen terms. Otherwise the terms are shuffled and the frequencies are drawn at
 * random and then sorted, so ascending frequencies pair with the shuffled terms by position.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	public class MorseCodeRuleSetGenerator : AbstractRuleSetGenerator
	{
		public static readonly int NUM_WORDS = 16;
		public static readonly int MIN_FREQUENCY = 500;
		public static readonly int MAX_FREQUENCY = 600;

		/// <summary>
		/// Word terms; the default rules use the first NUM_WORDS in order.
		/// </summary>
		protected static readonly List<string> WORD_TERMS = new List<string>
		{
			"MorseCode/word_01", "MorseCode/word_02", "MorseCode/word_03", "MorseCode/word_04",
			"MorseCode/word_05", "MorseCode/word_06", "MorseCode/word_07", "MorseCode/word_08",
			"MorseCode/word_09", "MorseCode/word_10", "MorseCode/word_11", "MorseCode/word_12",
			"MorseCode/word_13", "MorseCode/word_14", "MorseCode/word_15", "MorseCode/word_16",
			"MorseCode/word_17", "MorseCode/word_18", "MorseCode/word_19", "MorseCode/word_20",
			"MorseCode/word_21", "MorseCode/word_22", "MorseCode/word_23", "MorseCode/word_24",
		};

		protected static readonly int[] DEFAULT_FREQUENCIES = new int[]
		{
			502, 508, 513, 519, 524, 531, 537, 542, 548, 556, 561, 567, 573, 580, 586, 594
		};

		/// <summary>
		/// International Morse code for letters and digits.
		/// </summary>
		protected static readonly Dictionary<char, string> CODES = new Dictionary<char, string>
		{
			{ 'A', ".-" }, { 'B', "-..." }, { 'C', "-.-." }, { 'D', "-.." }, { 'E', "." }, { 'F', "..-." },
			{ 'G', "--." }, { 'H', "...." }, { 'I', ".." }, { 'J', ".---" }, { 'K', "-.-" }, { 'L', ".-.." },
			{ 'M', "--" }, { 'N', "-." }, { 'O', "---" }, { 'P', ".--." }, { 'Q', "--.-" }, { 'R', ".-." },
			{ 'S', "..." }, { 'T', "-" }, { 'U', "..-" }, { 'V', "...-" }, { 'W', ".--" }, { 'X', "-..-" },
			{ 'Y', "-.--" }, { 'Z', "--.." },
			{ '0', "-----" }, { '1', ".----" }, { '2', "..---" }, { '3', "...--" }, { '4', "....-" },
			{ '5', "....." }, { '6', "-...." }, { '7', "--..." }, { '8', "---.." }, { '9', "----." },
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			MorseCodeRuleSet rules = new MorseCodeRuleSet();
			foreach (KeyValuePair<char, string> code in CODES)
			{
				List<MorseCodeComponent.SignalEnum> signals = new List<MorseCodeComponent.SignalEnum>();
				foreach (char c in code.Value)
				{
					signals.Add(c == '.' ? MorseCodeComponent.SignalEnum.Dot : MorseCodeComponent.SignalEnum.Dash);
				}
				rules.SignalDict[code.Key] = signals;
				// Lower-case keys share the upper-case signal list, so a word's letters are found
				// in either case; digits lower to themselves and are simply set twice.
				rules.SignalDict[char.ToLowerInvariant(code.Key)] = signals;
			}

			// A copy, so shuffling never reorders the static WORD_TERMS; only the first NUM_WORDS
			// entries end up in the map.
			List<string> terms = new List<string>(WORD_TERMS);
			if (useDefault)
			{
				rules.ValidFrequencies.AddRange(DEFAULT_FREQUENCIES);
			}
			else
			{
				Shuffle(terms);
				while (rules.ValidFrequencies.Count < NUM_WORDS)
				{
					// The +1 makes MAX_FREQUENCY itself drawable, giving 500 to 600, which is 101
					// values and enough for the loop to find sixteen distinct ones.
					int frequency = rand.Next(MIN_FREQUENCY, MAX_FREQUENCY + 1);
					if (!rules.ValidFrequencies.Contains(frequency))
					{
						rules.ValidFrequencies.Add(frequency);
					}
				}
				rules.ValidFrequencies.Sort();
			}

			for (int i = 0; i < NUM_WORDS; i++)
			{
				// Example: if the sorted list starts 503, 510, then 503 maps to terms[0] and 510
				// to terms[1].
				rules.FrequencyTermMap[rules.ValidFrequencies[i]] = terms[i];
			}
			return rules;
		}
	}
}
