/*
 * Builds the Venn wire rule set, which maps each of the 16 combinations of four wire flags to a
 * cut instruction. With useDefault the fixed table is copied. Otherwise each entry is drawn with
 * the inherited rand from all CutInstruction values, and if no entry came out as Cut, one random
 * entry is forced to Cut. Each array index is then split into its bits to make the VennWireState
 * key in the rule set's Instructions map.
 */
using System;
using Assets.Scripts.Components.VennWire;

namespace Assets.Scripts.Rules
{
	public class VennWireRuleSetGenerator : AbstractRuleSetGenerator
	{
		/// <summary>
		/// Indexed by red + 2 blue + 4 symbol + 8 LED.
		/// </summary>
		protected static readonly VennWireRuleSet.CutInstruction[] DEFAULT_INSTRUCTIONS = new VennWireRuleSet.CutInstruction[]
		{
			VennWireRuleSet.CutInstruction.DoNotCut,
			VennWireRuleSet.CutInstruction.CutIfSerialEven,
			VennWireRuleSet.CutInstruction.Cut,
			VennWireRuleSet.CutInstruction.CutIfMoreThanOneBattery,
			VennWireRuleSet.CutInstruction.CutIfSerialHasVowel,
			VennWireRuleSet.CutInstruction.Cut,
			VennWireRuleSet.CutInstruction.DoNotCut,
			VennWireRuleSet.CutInstruction.CutIfSerialEven,
			VennWireRuleSet.CutInstruction.Cut,
			VennWireRuleSet.CutInstruction.CutIfMoreThanOneBattery,
			VennWireRuleSet.CutInstruction.CutIfSerialEven,
			VennWireRuleSet.CutInstruction.DoNotCut,
			VennWireRuleSet.CutInstruction.CutIfMoreThanOneBattery,
			VennWireRuleSet.CutInstruction.CutIfSerialHasVowel,
			VennWireRuleSet.CutInstruction.Cut,
			VennWireRuleSet.CutInstruction.DoNotCut,
		};

		protected override AbstractRuleSet CreateRules(bool useDefault)
		{
			VennWireRuleSet.CutInstruction[] instructions = new VennWireRuleSet.CutInstruction[DEFAULT_INSTRUCTIONS.Length];
			if (useDefault)
			{
				Array.Copy(DEFAULT_INSTRUCTIONS, instructions, instructions.Length);
			}
			else
			{
				Array values = Enum.GetValues(typeof(VennWireRuleSet.CutInstruction));
				for (int i = 0; i < instructions.Length; i++)
				{
					instructions[i] = (VennWireRuleSet.CutInstruction)values.GetValue(rand.Next(values.Length));
				}
				// At least one state must always be cut: the module gives one wire that state.
				if (Array.IndexOf(instructions, VennWireRuleSet.CutInstruction.Cut) < 0)
				{
					instructions[rand.Next(instructions.Length)] = VennWireRuleSet.CutInstruction.Cut;
				}
			}

			VennWireRuleSet rules = new VennWireRuleSet();
			for (int i = 0; i < instructions.Length; i++)
			{
				// Bit 0 of i becomes the first constructor flag, bit 1 the second, bit 2 the third
				// and bit 3 the fourth, which matches the table's red + 2 blue + 4 symbol + 8 LED
				// indexing. For example, i = 5 (binary 0101) gives true, false, true, false.
				rules.Instructions[new VennWireState((i & 1) != 0, (i & 2) != 0, (i & 4) != 0, (i & 8) != 0)] = instructions[i];
			}
			return rules;
		}
	}
}
