/*
 * Builds the Who's on First rule set. Each display term gets the position (0..5) of the button to
 * read, and each button term gets an ordering of the words in its own group. With useDefault both
 * come from the two tables; otherwise positions come from rand.Next(NUM_BUTTONS) and each ordering
 * is a shuffled copy of the group.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	public class WhosOnFirstRuleSetGenerator : AbstractRuleSetGenerator
	{
		public static readonly int NUM_BUTTONS = 6;

		protected static readonly int[] DEFAULT_POSITIONS = new int[] { 2, 1, 3, 5, 0, 0, 4, 0, 2, 4, 0, 4 };

		/// <summary>
		/// Per button term, in KeypadTerms order: indices into its own group.
		/// </summary>
		protected static readonly int[][] DEFAULT_PRECEDENCE = new int[][]
		{
			new int[] { 1, 2, 5, 4, 7, 6, 0, 3 },
			new int[] { 7, 2, 5, 6, 0, 3, 4, 1 },
			new int[] { 4, 2, 3, 5, 7, 1, 0, 6 },
			new int[] { 1, 5, 3, 7, 6, 0, 4, 2 },
			new int[] { 5, 3, 0, 2, 7, 6, 4, 1 },
			new int[] { 7, 2, 5, 6, 3, 1, 4, 0 },
			new int[] { 3, 0, 5, 4, 1, 6, 2, 7 },
			new int[] { 0, 5, 7, 3, 6, 2, 4, 1 },
			new int[] { 2, 1, 6, 3, 5, 0, 7, 4 },
			new int[] { 5, 1, 7, 4, 0, 6, 3, 2 },
			new int[] { 0, 1, 6, 3, 4, 2, 7, 5 },
			new int[] { 7, 5, 4, 3, 2, 0, 6, 1 },
			new int[] { 7, 4, 1, 3, 2, 6, 5, 0 },
			new int[] { 7, 6, 4, 1, 2, 3, 0, 5 },
			new int[] { 3, 6, 4, 5, 2, 1, 0, 7 },
			new int[] { 4, 2, 5, 1, 0, 7, 3, 6 },
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			WhosOnFirstRuleSet rules = new WhosOnFirstRuleSet();
			for (int i = 0; i < WhosOnFirstRuleSet.DisplayTerms.Count; i++)
			{
				rules.DisplayPositions[WhosOnFirstRuleSet.DisplayTerms[i]] = useDefault ? DEFAULT_POSITIONS[i] : rand.Next(NUM_BUTTONS);
			}

			// termIndex counts button terms across both groups in KeypadTerms order, so it picks
			// the DEFAULT_PRECEDENCE row. For example, the first term of the second group uses row
			// 8, and its row values 0..7 are indices into that second group.
			int termIndex = 0;
			foreach (List<string> group in WhosOnFirstRuleSet.KeypadTerms)
			{
				foreach (string term in group)
				{
					List<string> precedence = new List<string>();
					if (useDefault)
					{
						foreach (int i in DEFAULT_PRECEDENCE[termIndex])
						{
							precedence.Add(group[i]);
						}
					}
					else
					{
						precedence.AddRange(group);
						Shuffle(precedence);
					}
					rules.Precedence[term] = precedence;
					termIndex++;
				}
			}
			return rules;
		}
	}
}
