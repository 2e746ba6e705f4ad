/*
 * Fills a ButtonRuleSet's two lists with either a fixed default set or, for other seeds, NUM_RULES
 * random rules plus a query-free fallback, and hold rules that pair shuffled LED colours with
 * distinct timer digits. All randomness comes from the base class's seeded rand, through rand.Next
 * and Shuffle, so the order of those calls fixes the output for a seed. Adding or reordering one
 * draw changes every rule after it. The helper methods wrap RuleUtil.CreateQuery with the property
 * and argument name that each query kind expects.
 */
using System;
using System.Collections.Generic;
using BombGame;

namespace Assets.Scripts.Rules
{
	public class ButtonRuleSetGenerator : AbstractRuleSetGenerator
	{
		public static readonly int NUM_RULES = 5;
		public static readonly int NUM_HOLD_RULES = 3;

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			ButtonRuleSet rules = new ButtonRuleSet();
			if (useDefault)
			{
				rules.RuleList.Add(RuleUtil.CreateRule(ButtonSolutions.Press, ColorQuery(ButtonColor.red), InstructionQuery(ButtonInstruction.Hold)));
				rules.RuleList.Add(RuleUtil.CreateRule(ButtonSolutions.Press, InstructionQuery(ButtonInstruction.Detonate), BatteryQuery(2)));
				rules.RuleList.Add(RuleUtil.CreateRule(ButtonSolutions.Hold, ColorQuery(ButtonColor.blue), RuleUtil.CreateQuery(QueryableBombProperty.SerialHasVowel, null, 0)));
				rules.RuleList.Add(RuleUtil.CreateRule(ButtonSolutions.Hold, ColorQuery(ButtonColor.yellow)));
				rules.RuleList.Add(RuleUtil.CreateRule(ButtonSolutions.Press, BatteryQuery(1), ColorQuery(ButtonColor.white)));
				rules.RuleList.Add(RuleUtil.CreateRule(ButtonSolutions.Hold));

				// ReleaseOnTimerDigit is indexed by digit, so [3] releases when a 3 shows on the
				// timer.
				rules.HoldRuleList.Add(RuleUtil.CreateRule(ButtonSolutions.ReleaseOnTimerDigit[3], IndicatorQuery(BigButtonLEDColor.Red)));
				rules.HoldRuleList.Add(RuleUtil.CreateRule(ButtonSolutions.ReleaseOnTimerDigit[2], IndicatorQuery(BigButtonLEDColor.Yellow)));
				rules.HoldRuleList.Add(RuleUtil.CreateRule(ButtonSolutions.ReleaseOnTimerDigit[5], IndicatorQuery(BigButtonLEDColor.Blue)));
				rules.HoldRuleList.Add(RuleUtil.CreateRule(ButtonSolutions.ReleaseOnTimerDigit[1]));
				return rules;
			}

			Array colors = Enum.GetValues(typeof(ButtonColor));
			Array instructions = Enum.GetValues(typeof(ButtonInstruction));
			for (int i = 0; i < NUM_RULES; i++)
			{
				List<Query> queries = new List<Query>();
				// The upper bound is exclusive, so each rule gets one or two queries.
				int numQueries = rand.Next(1, 3);
				List<int> kinds = new List<int> { 0, 1, 2, 3 };
				// Shuffling the four query kinds and taking the first numQueries means one rule
				// never asks two queries of the same kind.
				Shuffle(kinds);
				for (int q = 0; q < numQueries; q++)
				{
					switch (kinds[q])
					{
						case 0:
							queries.Add(ColorQuery((ButtonColor)colors.GetValue(rand.Next(colors.Length))));
							break;
						case 1:
							queries.Add(InstructionQuery((ButtonInstruction)instructions.GetValue(rand.Next(instructions.Length))));
							break;
						case 2:
							// The battery threshold lies between 0 and 3 inclusive.
							queries.Add(BatteryQuery(rand.Next(0, 4)));
							break;
						default:
							queries.Add(RuleUtil.CreateQuery(QueryableBombProperty.SerialHasVowel, null, 0));
							break;
					}
				}
				rules.RuleList.Add(RuleUtil.CreateRule(RandomPressOrHold(), queries.ToArray()));
			}
			rules.RuleList.Add(RuleUtil.CreateRule(RandomPressOrHold()));

			List<BigButtonLEDColor> ledColors = new List<BigButtonLEDColor>((BigButtonLEDColor[])Enum.GetValues(typeof(BigButtonLEDColor)));
			Shuffle(ledColors);
			List<int> digits = new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
			Shuffle(digits);
			// Caps the hold rules at the number of LED colours, so an enum with fewer than three
			// colours still works.
			int numHoldRules = Math.Min(NUM_HOLD_RULES, ledColors.Count);
			for (int i = 0; i < numHoldRules; i++)
			{
				rules.HoldRuleList.Add(RuleUtil.CreateRule(ButtonSolutions.ReleaseOnTimerDigit[digits[i]], IndicatorQuery(ledColors[i])));
			}
			// Because digits was shuffled, digits[numHoldRules] differs from every digit given to
			// a colour above; for example, shuffled digits 7, 2, 9, 4 give the colours 7, 2 and 9
			// and the fallback 4.
			rules.HoldRuleList.Add(RuleUtil.CreateRule(ButtonSolutions.ReleaseOnTimerDigit[digits[numHoldRules]]));
			return rules;
		}

		protected Solution RandomPressOrHold()
		{
			// Press and Hold have even odds.
			return rand.Next(2) == 0 ? ButtonSolutions.Press : ButtonSolutions.Hold;
		}

		protected static Query ColorQuery(ButtonColor color)
		{
			return RuleUtil.CreateQuery(QueryableButtonProperty.IsButtonColor, "color", (int)color);
		}

		protected static Query InstructionQuery(ButtonInstruction instruction)
		{
			return RuleUtil.CreateQuery(QueryableButtonProperty.IsButtonInstruction, "instruction", (int)instruction);
		}

		protected static Query IndicatorQuery(BigButtonLEDColor color)
		{
			return RuleUtil.CreateQuery(QueryableButtonProperty.IsIndicatorColor, "color", (int)color);
		}

		protected static Query BatteryQuery(int batteries)
		{
			return RuleUtil.CreateQuery(QueryableBombProperty.MoreBatteriesThan, "batteries", batteries);
		}
	}
}
