/*
 * Builds the wire sequence rule set. For each WireColor and each of its NUM_PAGES × NUM_PER_PAGE =
 * 12 occurrences, it records the terminals (0..2) where that wire is cut. With useDefault the
 * terminals come from space-separated letter strings, one string per colour. Otherwise each
 * occurrence gets a random set of one or two terminals.
 */
using System;
using System.Collections.Generic;
using BombGame;

namespace Assets.Scripts.Rules
{
	public class WireSequenceRuleSetGenerator : AbstractRuleSetGenerator
	{
		/// <summary>
		/// Wire slots on one page of the sequence.
		/// </summary>
		public static readonly int NUM_PER_PAGE = 3;
		public static readonly int NUM_PAGES = 4;
		public static readonly int NUM_TERMINALS = 3;

		/// <summary>
		/// Per WireColor in enum order: the terminals (letters) of occurrences 1 to 12.
		/// </summary>
		protected static readonly string[] DEFAULT_TERMINALS = new string[]
		{
			"AB C BC AC BC C B AB A C AB C",
			"BC AB BC AC B AC A BC AC B AB C",
			"B C B A AC B A AC BC C BC AB",
			"A A A BC AC B A AB AB A BC AB",
			"B AC C AC AC B BC A AC B AC A",
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			WireSequenceRuleSet rules = new WireSequenceRuleSet();
			int maxOccurrences = NUM_PAGES * NUM_PER_PAGE;
			Array colors = Enum.GetValues(typeof(WireColor));
			for (int c = 0; c < colors.Length; c++)
			{
				List<List<int>> occurrences = new List<List<int>>();
				// c % Length starts over from the first table row if the enum has more colours
				// than the table has rows.
				string[] defaults = useDefault ? DEFAULT_TERMINALS[c % DEFAULT_TERMINALS.Length].Split(' ') : null;
				for (int n = 0; n < maxOccurrences; n++)
				{
					List<int> terminals = new List<int>();
					if (useDefault)
					{
						foreach (char letter in defaults[n])
						{
							// 'A' maps to 0, 'B' to 1 and 'C' to 2, so "AC" becomes [0, 2].
							terminals.Add(letter - 'A');
						}
					}
					else
					{
						// One or two terminals, so every occurrence is cut somewhere and left
						// somewhere.
						for (int t = 0; t < NUM_TERMINALS; t++)
						{
							if (rand.Next(2) == 0)
							{
								terminals.Add(t);
							}
						}
						if (terminals.Count == 0)
						{
							terminals.Add(rand.Next(NUM_TERMINALS));
						}
						else if (terminals.Count == NUM_TERMINALS)
						{
							terminals.RemoveAt(rand.Next(NUM_TERMINALS));
						}
					}
					occurrences.Add(terminals);
				}
				rules.CutTerminals[(WireColor)colors.GetValue(c)] = occurrences;
			}
			return rules;
		}
	}
}
