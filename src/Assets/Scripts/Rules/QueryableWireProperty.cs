/*
 * Defines four questions about a wire module. Three count the wires of the argument's colour
 * through WireSetComponent.GetColorCount and compare that count with zero or one; the fourth
 * checks the colour of the last wire.
 */
using BombGame;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Questions about the wire module's colours. The colour argument is the WireColor as a
	/// boxed int.
	/// </summary>
	public class QueryableWireProperty : QueryableProperty
	{
		public static QueryableWireProperty NoWiresOfColor = new QueryableWireProperty
		{
			Name = "noWiresOfColor",
			Text = "there are no {color} wires",
			QueryFunc = (comp, args) => ((WireSetComponent)comp).GetColorCount((WireColor)(int)args["color"]) == 0
		};

		public static QueryableWireProperty ExactlyOneWireOfColor = new QueryableWireProperty
		{
			Name = "exactlyOneWireOfColor",
			Text = "there is exactly one {color} wire",
			QueryFunc = (comp, args) => ((WireSetComponent)comp).GetColorCount((WireColor)(int)args["color"]) == 1
		};

		public static QueryableWireProperty MoreThanOneWireOfColor = new QueryableWireProperty
		{
			Name = "moreThanOneWireOfColor",
			Text = "there is more than one {color} wire",
			QueryFunc = (comp, args) => ((WireSetComponent)comp).GetColorCount((WireColor)(int)args["color"]) > 1
		};

		public static QueryableWireProperty LastWireIsColor = new QueryableWireProperty
		{
			Name = "lastWireIsColor",
			Text = "the last wire is {color}",
			QueryFunc = (comp, args) =>
			{
				WireSetComponent wires = (WireSetComponent)comp;
				// Wire indexes start at 0, so with five wires index 4 is checked.
				return wires.GetColorOfWireIndex(wires.WireCount - 1) == (WireColor)(int)args["color"];
			}
		};
	}
}
