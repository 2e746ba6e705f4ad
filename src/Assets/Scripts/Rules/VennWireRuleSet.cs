using System.Collections.Generic;
using Assets.Scripts.Components.VennWire;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Each combination of red, blue, symbol and LED says whether such a wire is cut, never cut,
	/// or cut depending on the edgework.
	/// </summary>
	public class VennWireRuleSet : AbstractRuleSet
	{
		public enum CutInstruction
		{
			Cut,
			DoNotCut,
			CutIfSerialEven,
			CutIfMoreThanOneBattery,
			CutIfSerialHasVowel
		}

		public Dictionary<VennWireState, CutInstruction> Instructions = new Dictionary<VennWireState, CutInstruction>();

		/// <summary>
		/// The states that are cut whatever the edgework, so a module holding one always has a
		/// wire to cut.
		/// </summary>
		public List<VennWireState> GetStatesThatRequiresCutting()
		{
			List<VennWireState> states = new List<VennWireState>();
			foreach (KeyValuePair<VennWireState, CutInstruction> instruction in Instructions)
			{
				if (instruction.Value == CutInstruction.Cut)
				{
					states.Add(instruction.Key);
				}
			}
			return states;
		}

		public bool ShouldWireBeSnipped(VennWireComponent component, int wireIndex, bool logDecision)
		{
			VennSnippableWire wire = component.ActiveWires[wireIndex];
			VennWireState state = new VennWireState((wire.Color & VennWireColor.Red) != 0, (wire.Color & VennWireColor.Blue) != 0, wire.HasSymbol, wire.IsLEDOn);
			CutInstruction instruction = Instructions[state];
			bool shouldCut;
			switch (instruction)
			{
				case CutInstruction.Cut:
					shouldCut = true;
					break;
				case CutInstruction.CutIfSerialEven:
					shouldCut = QueryableBombProperty.GetSerialLastDigit(component.Bomb) % 2 == 0;
					break;
				case CutInstruction.CutIfMoreThanOneBattery:
					shouldCut = component.Bomb.WidgetManager.GetBatteryCount() > 1;
					break;
				case CutInstruction.CutIfSerialHasVowel:
					shouldCut = QueryableBombProperty.SerialNumberHasVowel(component.Bomb);
					break;
				default:
					shouldCut = false;
					break;
			}
			if (logDecision)
			{
				logger.DebugFormat("Venn wire {0} ({1}): {2} -> {3}", wireIndex, state, instruction, shouldCut);
			}
			return shouldCut;
		}
	}
}
