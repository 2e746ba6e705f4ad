/*
 * Builds the Simon rule set as two groups, for serials without and then with a vowel, of three
 * strike rows each. Each row maps a flashed colour to the colour to press. Default rows come from
 * a fixed table; otherwise each row is a shuffled copy of the four colours, so every row maps
 * one-to-one.
 */
using System.Collections.Generic;
using BombGame;

namespace Assets.Scripts.Rules
{
	public class SimonRuleSetGenerator : AbstractRuleSetGenerator
	{
		protected static readonly SimonColor[] COLORS = new SimonColor[] { SimonColor.Red, SimonColor.Blue, SimonColor.Green, SimonColor.Yellow };

		/// <summary>
		/// [no vowel, vowel][strike row]: the colour to press for Red, Blue, Green, Yellow.
		/// </summary>
		protected static readonly SimonColor[][][] DEFAULT_MAPS = new SimonColor[][][]
		{
			new SimonColor[][]
			{
				new SimonColor[] { SimonColor.Green, SimonColor.Red, SimonColor.Yellow, SimonColor.Blue },
				new SimonColor[] { SimonColor.Blue, SimonColor.Yellow, SimonColor.Red, SimonColor.Green },
				new SimonColor[] { SimonColor.Yellow, SimonColor.Green, SimonColor.Blue, SimonColor.Red },
			},
			new SimonColor[][]
			{
				new SimonColor[] { SimonColor.Yellow, SimonColor.Green, SimonColor.Red, SimonColor.Blue },
				new SimonColor[] { SimonColor.Red, SimonColor.Blue, SimonColor.Yellow, SimonColor.Green },
				new SimonColor[] { SimonColor.Green, SimonColor.Yellow, SimonColor.Blue, SimonColor.Red },
			},
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			SimonRuleSet rules = new SimonRuleSet();
			for (int vowel = 0; vowel < 2; vowel++)
			{
				List<Dictionary<SimonColor, SimonColor>> rows = new List<Dictionary<SimonColor, SimonColor>>();
				for (int strikes = 0; strikes < SimonRuleSet.NUM_STRIKE_ROWS; strikes++)
				{
					// A new list either way, so shuffling touches neither COLORS nor the default
					// table.
					List<SimonColor> answers = new List<SimonColor>(useDefault ? DEFAULT_MAPS[vowel][strikes] : COLORS);
					if (!useDefault)
					{
						Shuffle(answers);
					}
					Dictionary<SimonColor, SimonColor> map = new Dictionary<SimonColor, SimonColor>();
					for (int i = 0; i < COLORS.Length; i++)
					{
						// Row entries follow COLORS order; for example, with no vowel and no
						// strikes the first default row maps Red to Green and Blue to Red.
						map[COLORS[i]] = answers[i];
					}
					rows.Add(map);
				}
				rules.ColorMaps.Add(rows);
			}
			return rules;
		}
	}
}
