/*
 * Four shared Solution objects for wire rules. Each pairs display text, whose {name} placeholders
 * match the argument keys, with a lambda that turns a WireSetComponent and those arguments into a
 * 0-based wire index.
 */
using BombGame;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// What a wire rule can ask; SolutionMethod gives the index of the wire to cut.
	/// </summary>
	public static class WireSolutions
	{
		/// <summary>
		/// The stored position is 1-based; position 1 gives index 0.
		/// </summary>
		public static readonly Solution CutWireAtPosition = new Solution
		{
			Text = "cut the wire in position {position}",
			SolutionMethod = (comp, args) => (int)args["position"] - 1
		};

		public static readonly Solution CutLastWire = new Solution
		{
			Text = "cut the last wire",
			SolutionMethod = (comp, args) => ((WireSetComponent)comp).WireCount - 1
		};

		public static readonly Solution CutFirstWireOfColor = new Solution
		{
			Text = "cut the first {color} wire",
			SolutionMethod = (comp, args) => ((WireSetComponent)comp).GetFirstIndexOfColor((WireColor)(int)args["color"])
		};

		public static readonly Solution CutLastWireOfColor = new Solution
		{
			Text = "cut the last {color} wire",
			SolutionMethod = (comp, args) => ((WireSetComponent)comp).GetLastIndexOfColor((WireColor)(int)args["color"])
		};
	}
}
