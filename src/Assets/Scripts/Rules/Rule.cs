using System.Collections.Generic;
using Newtonsoft.Json;
using Assets.Scripts.Rules.JsonConverters;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// A rule applies when all its queries pass; its solution then says what to do.
	/// </summary>
	public class Rule
	{
		public List<Query> Queries = new List<Query>();

		public Solution Solution;

		[JsonConverter(typeof(JsonArgsDictionaryConverter))]
		public Dictionary<string, object> SolutionArgs = new Dictionary<string, object>();

		public bool IsMet(BombComponent component)
		{
			foreach (Query query in Queries)
			{
				if (!query.Property.QueryFunc(component, query.Args))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The first rule of the list that applies, or null.
		/// </summary>
		public static Rule GetFirstRuleMet(List<Rule> rules, BombComponent component)
		{
			foreach (Rule rule in rules)
			{
				if (rule.IsMet(component))
				{
					return rule;
				}
			}
			return null;
		}
	}
}
