/*
 * Builds the keypad columns. The default seed maps DEFAULT_COLUMNS indices into
 * SymbolPool.Symbols. Other seeds draw random seven-symbol columns and keep a column only if
 * SharesAtMost accepts it against every column kept so far. Rejected draws are thrown away and
 * drawn again until NUM_COLUMNS columns fit.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Columns of symbols from SymbolPool. Two columns share at most MAX_SHARED symbols, so four
	/// symbols on a keypad fit only one column.
	/// </summary>
	public class KeypadRuleSetGenerator : AbstractRuleSetGenerator
	{
		public static readonly int NUM_COLUMNS = 6;
		public static readonly int SYMBOLS_PER_COLUMN = 7;
		public static readonly int MAX_SHARED = 3;

		/// <summary>
		/// Indices into SymbolPool.Symbols.
		/// </summary>
		protected static readonly int[][] DEFAULT_COLUMNS = new int[][]
		{
			new int[] { 0, 5, 12, 19, 3, 24, 8 },
			new int[] { 14, 0, 21, 9, 26, 6, 17 },
			new int[] { 2, 11, 14, 25, 5, 22, 15 },
			new int[] { 7, 18, 1, 11, 20, 26, 4 },
			new int[] { 23, 16, 7, 13, 24, 10, 21 },
			new int[] { 10, 4, 23, 8, 2, 19, 22 },
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			KeypadRuleSet rules = new KeypadRuleSet();
			if (useDefault)
			{
				foreach (int[] column in DEFAULT_COLUMNS)
				{
					List<string> pList = new List<string>();
					foreach (int symbol in column)
					{
						pList.Add(SymbolPool.Symbols[symbol]);
					}
					rules.PLists.Add(pList);
				}
				return rules;
			}

			// Every rejected draw still uses up rand, so the result still depends only on the
			// seed; the loop has no cap on attempts.
			while (rules.PLists.Count < NUM_COLUMNS)
			{
				List<string> pList = new List<string>(SymbolPool.Symbols);
				Shuffle(pList);
				// Takes the first SYMBOLS_PER_COLUMN entries of a shuffled copy of the whole pool.
				pList = pList.GetRange(0, SYMBOLS_PER_COLUMN);
				if (SharesAtMost(pList, rules.PLists, MAX_SHARED))
				{
					rules.PLists.Add(pList);
				}
			}
			return rules;
		}

		protected static bool SharesAtMost(List<string> pList, List<List<string>> others, int maxShared)
		{
			foreach (List<string> other in others)
			{
				int shared = 0;
				foreach (string symbol in pList)
				{
					if (other.Contains(symbol))
					{
						shared++;
					}
				}
				// For example, a column sharing four symbols with any earlier column is rejected,
				// while one sharing three is kept.
				if (shared > maxShared)
				{
					return false;
				}
			}
			return true;
		}
	}
}
