using System;
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// What a rule asks for. SolutionMethod gives the answer for a module's current state (a
	/// button index, or 0 when a held button may be released now).
	/// </summary>
	public class Solution
	{
		public string Text;
		public Func<BombComponent, Dictionary<string, object>, int> SolutionMethod;
	}
}
