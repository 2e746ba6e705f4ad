using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// For each stage, one rule per display digit says which button to press.
	/// </summary>
	public class MemoryRuleSet : AbstractRuleSet
	{
		public List<List<Rule>> StageRules = new List<List<Rule>>();

		/// <summary>
		/// Tells the module whether the pushed button was right for its current stage.
		/// </summary>
		public void ButtonPushed(MemoryComponent component, int index)
		{
			Rule rule = Rule.GetFirstRuleMet(StageRules[component.CurrentStage], component);
			int solution = rule.Solution.SolutionMethod(component, rule.SolutionArgs);
			logger.DebugFormat("Memory stage {0}: {1}; button {2} pushed, answer is {3}", component.CurrentStage + 1, RuleUtil.SubArgs(rule.Solution.Text, rule.SolutionArgs), index, solution);
			if (index == solution)
			{
				component.HandleCorrectEntry();
			}
			else
			{
				component.HandleIncorrectEntry();
			}
		}
	}
}
