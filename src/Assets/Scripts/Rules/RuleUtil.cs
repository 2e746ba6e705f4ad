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
	}
}
