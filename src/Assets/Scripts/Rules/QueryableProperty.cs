using System;
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// A named question about a module or its bomb that a rule can ask. Text is the manual's
	/// wording, with {arg} placeholders filled from a query's arguments.
	/// </summary>
	public class QueryableProperty
	{
		public string Name;
		public string Text;
		public Func<BombComponent, Dictionary<string, object>, bool> QueryFunc;
	}
}
