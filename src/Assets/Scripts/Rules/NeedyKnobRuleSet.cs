using System.Collections.Generic;
using System.Linq;
using BombGame;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Each LED configuration gives the direction the knob must point, counted from the "up"
	/// marked on its rotated backing.
	/// </summary>
	public class NeedyKnobRuleSet : AbstractRuleSet
	{
		public static readonly int NUM_LEDS = 12;

		/// <summary>
		/// Directions in clockwise order, a quarter turn apart.
		/// </summary>
		protected static readonly Direction[] CLOCKWISE = new Direction[] { Direction.Up, Direction.Right, Direction.Down, Direction.Left };

		public List<bool[]> LEDConfigurations = new List<bool[]>();

		/// <summary>
		/// The direction for the configuration of the same index, relative to the backing.
		/// </summary>
		public List<Direction> Solutions = new List<Direction>();

		public Direction GetSolution(NeedyKnobComponent knob)
		{
			int index = LEDConfigurations.FindIndex(config => knob.LEDConfiguration != null && config.SequenceEqual(knob.LEDConfiguration));
			if (index < 0)
			{
				logger.Error("The knob shows no known LED configuration");
				return Direction.None;
			}
			// The backing's rotation turns the whole dial; None leaves it unturned.
			float angle = Constants.EulerAngleFromRotation(Solutions[index]) + Constants.EulerAngleFromRotation(knob.RotationBacking.TargetRotation);
			return CLOCKWISE[((int)(angle / 90f)) % CLOCKWISE.Length];
		}
	}
}
