using System.Collections.Generic;
using BombGame;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// For each colour and each occurrence of it in the sequence (the first is 1), the
	/// terminals (0 = A, 1 = B, 2 = C) where such a wire must be cut.
	/// </summary>
	public class WireSequenceRuleSet : AbstractRuleSet
	{
		public Dictionary<WireColor, List<List<int>>> CutTerminals = new Dictionary<WireColor, List<List<int>>>();

		public bool ShouldBeSnipped(WireColor color, int number, int to)
		{
			return CutTerminals[color][number - 1].Contains(to);
		}
	}
}
