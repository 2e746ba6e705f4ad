using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	public static class RuleUtil
	{
		/// <summary>
		/// Replaces each {name} in text with the value of args[name].
		/// </summary>
		public static string SubArgs(string text, Dictionary<string, object> args)
		{
			if (args == null)
			{
				return text;
			}
			foreach (KeyValuePair<string, object> arg in args)
			{
				text = text.Replace("{" + arg.Key + "}", arg.Value.ToString());
			}
			return text;
		}

		public static Rule CreateRule(Solution solution, params Query[] queries)
		{
			Rule rule = new Rule();
			rule.Solution = solution;
			rule.Queries.AddRange(queries);
			return rule;
		}

		/// <summary>
		/// A query with one int argument, or none when argName is null.
		/// </summary>
		public static Query CreateQuery(QueryableProperty property, string argName, int argValue)
		{
			Query query = new Query();
			query.Property = property;
			if (argName != null)
			{
				query.Args[argName] = argValue;
			}
			return query;
		}
	}
}
