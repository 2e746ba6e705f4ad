using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// The first rule of RuleList that applies says whether to tap or hold the button; a held
	/// button is released by the first rule of HoldRuleList that applies. Each list ends with a
	/// rule without queries.
	/// </summary>
	public class ButtonRuleSet : AbstractRuleSet
	{
		public List<Rule> RuleList = new List<Rule>();
		public List<Rule> HoldRuleList = new List<Rule>();

		/// <summary>
		/// Whether releasing the button now, after a tap or a hold, is right.
		/// </summary>
		public bool ButtonReleased(ButtonComponent button)
		{
			Rule rule = Rule.GetFirstRuleMet(RuleList, button);
			if (rule.Solution == ButtonSolutions.Press)
			{
				logger.DebugFormat("Button rule: {0}; held: {1}", rule.Solution.Text, button.IsHolding);
				return !button.IsHolding;
			}
			if (!button.IsHolding)
			{
				logger.DebugFormat("Button rule: {0}; it was tapped", rule.Solution.Text);
				return false;
			}
			Rule holdRule = Rule.GetFirstRuleMet(HoldRuleList, button);
			logger.DebugFormat("Button hold rule: {0}; timer shows {1}", holdRule.Solution.Text, button.Bomb.GetTimer().text.text);
			return holdRule.Solution.SolutionMethod(button, holdRule.SolutionArgs) == 0;
		}
	}
}
