using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// For each number of wires, the first rule that applies says which wire to cut.
	/// </summary>
	public class WireRuleSet : AbstractRuleSet
	{
		public Dictionary<int, List<Rule>> RulesByWireCount = new Dictionary<int, List<Rule>>();

		public int GetSolutionIndex(WireSetComponent component)
		{
			Rule rule = Rule.GetFirstRuleMet(RulesByWireCount[component.WireCount], component);
			int index = rule.Solution.SolutionMethod(component, rule.SolutionArgs);
			logger.DebugFormat("{0} wires: {1} (wire {2})", component.WireCount, RuleUtil.SubArgs(rule.Solution.Text, rule.SolutionArgs), index);
			return index;
		}
	}
}
