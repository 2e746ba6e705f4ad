/*
 * Builds the memory module's rule set: for each stage, four rules, one per display digit 1 to 4,
 * each pairing a display-digit query with one of four solutions and that solution's argument.
 * Default rules come from a fixed table. Otherwise rand draws the solution kind and argument, and
 * the first stage excludes the stage-referring kinds. MemoryRuleSet.ButtonPushed later picks the
 * stage's rule whose digit matches the display.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	public class MemoryRuleSetGenerator : AbstractRuleSetGenerator
	{
		public static readonly int NUM_BUTTONS = 4;

		/// <summary>
		/// Per stage and display digit 1..4: the solution (0 position, 1 label, 2 position from
		/// stage, 3 label from stage) and its argument.
		/// </summary>
		protected static readonly int[][][] DEFAULT_RULES = new int[][][]
		{
			new int[][] { new int[] { 1, 3 }, new int[] { 0, 4 }, new int[] { 0, 1 }, new int[] { 1, 2 } },
			new int[][] { new int[] { 2, 1 }, new int[] { 0, 3 }, new int[] { 3, 1 }, new int[] { 1, 1 } },
			new int[][] { new int[] { 0, 2 }, new int[] { 3, 2 }, new int[] { 1, 4 }, new int[] { 2, 1 } },
			new int[][] { new int[] { 3, 3 }, new int[] { 1, 3 }, new int[] { 2, 2 }, new int[] { 0, 1 } },
			new int[][] { new int[] { 2, 4 }, new int[] { 1, 2 }, new int[] { 3, 1 }, new int[] { 2, 3 } },
		};

		protected static readonly Solution[] SOLUTIONS = new Solution[]
		{
			MemorySolutions.PressPosition,
			MemorySolutions.PressLabel,
			MemorySolutions.PressPositionFromStage,
			MemorySolutions.PressLabelFromStage
		};

		protected static readonly string[] ARG_NAMES = new string[] { "position", "label", "stage", "stage" };

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			MemoryRuleSet rules = new MemoryRuleSet();
			for (int stage = 0; stage < MemoryComponent.NUM_STAGES; stage++)
			{
				List<Rule> stageRules = new List<Rule>();
				for (int digit = 1; digit <= NUM_BUTTONS; digit++)
				{
					int solution;
					int arg;
					if (useDefault)
					{
						// Example: stage index 0, digit 1 reads {1, 3}, so the rule is PressLabel
						// with label 3.
						solution = DEFAULT_RULES[stage][digit - 1][0];
						arg = DEFAULT_RULES[stage][digit - 1][1];
					}
					else
					{
						// The first stage has no earlier stage to refer to.
						solution = rand.Next(0, stage == 0 ? 2 : SOLUTIONS.Length);
						// Position and label take 1 to 4. A stage argument takes 1 to stage, so
						// stage index 2 (the third stage) draws 1 or 2 and names only a stage
						// already played.
						arg = solution < 2 ? rand.Next(1, NUM_BUTTONS + 1) : rand.Next(1, stage + 1);
					}
					Rule rule = RuleUtil.CreateRule(SOLUTIONS[solution], RuleUtil.CreateQuery(QueryableMemoryProperty.IsDisplayDigit, "displaydigit", digit));
					rule.SolutionArgs[ARG_NAMES[solution]] = arg;
					stageRules.Add(rule);
				}
				rules.StageRules.Add(stageRules);
			}
			return rules;
		}
	}
}
