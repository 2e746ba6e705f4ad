using System;
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Builds a rule set from a seed. The default seed gives the default rules; any other seed
	/// draws the rules from rand, so the same seed always gives the same rules.
	/// </summary>
	public abstract class AbstractRuleSetGenerator
	{
		public const int DEFAULT_SEED = 1;

		protected Random rand;

		public AbstractRuleSet GenerateRuleSet(int seed)
		{
			rand = new Random(seed);
			return CreateRules(seed == DEFAULT_SEED);
		}

		protected abstract AbstractRuleSet CreateRules(bool useDefault);

		/// <summary>
		/// Shuffles a list in place with the seeded random.
		/// </summary>
		protected void Shuffle<T>(IList<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = rand.Next(0, i + 1);
				T tmp = list[i];
				list[i] = list[j];
				list[j] = tmp;
			}
		}
	}
}
