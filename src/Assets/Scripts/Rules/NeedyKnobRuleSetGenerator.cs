/*
 * Builds the needy knob rule set: eight distinct twelve-LED on/off patterns, two for each
 * direction, either fixed or drawn at random. They are stored as bool arrays alongside a matching
 * list of directions, which NeedyKnobRuleSet.GetSolution searches.
 */
using System.Collections.Generic;
using BombGame;

namespace Assets.Scripts.Rules
{
	public class NeedyKnobRuleSetGenerator : AbstractRuleSetGenerator
	{
		public static readonly int CONFIGS_PER_DIRECTION = 2;

		protected static readonly Direction[] DIRECTIONS = new Direction[] { Direction.Up, Direction.Down, Direction.Left, Direction.Right };

		/// <summary>
		/// Two per direction in DIRECTIONS order; the LEDs are two rows of six.
		/// </summary>
		protected static readonly string[] DEFAULT_CONFIGS = new string[]
		{
			"101001" + "011010",
			"110100" + "001011",
			"010011" + "100110",
			"001110" + "110001",
			"111000" + "010101",
			"100101" + "101100",
			"011001" + "001110",
			"000111" + "100011",
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			NeedyKnobRuleSet rules = new NeedyKnobRuleSet();
			List<string> configs = new List<string>();
			if (useDefault)
			{
				configs.AddRange(DEFAULT_CONFIGS);
			}
			else
			{
				while (configs.Count < DIRECTIONS.Length * CONFIGS_PER_DIRECTION)
				{
					char[] leds = new char[NeedyKnobRuleSet.NUM_LEDS];
					for (int i = 0; i < leds.Length; i++)
					{
						leds[i] = rand.Next(2) == 0 ? '0' : '1';
					}
					string config = new string(leds);
					// A repeat would be unreachable, because the FindIndex in GetSolution stops at
					// the first match.
					if (!configs.Contains(config))
					{
						configs.Add(config);
					}
				}
			}

			for (int i = 0; i < configs.Count; i++)
			{
				bool[] leds = new bool[configs[i].Length];
				for (int j = 0; j < leds.Length; j++)
				{
					leds[j] = configs[i][j] == '1';
				}
				rules.LEDConfigurations.Add(leds);
				// Integer division pairs the patterns: i 0 and 1 give Up, 2 and 3 Down, 4 and 5
				// Left, 6 and 7 Right.
				rules.Solutions.Add(DIRECTIONS[i / CONFIGS_PER_DIRECTION]);
			}
			return rules;
		}
	}
}
