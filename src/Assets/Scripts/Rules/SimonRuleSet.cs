using System.Collections.Generic;
using BombGame;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Which button answers a flashed colour, by whether the serial number has a vowel and by
	/// the bomb's strikes (the last row counts for any more strikes).
	/// </summary>
	public class SimonRuleSet : AbstractRuleSet
	{
		public static readonly int NUM_STRIKE_ROWS = 3;

		/// <summary>
		/// [vowel ? 1 : 0][strike row] maps a flashed colour to the colour to press.
		/// </summary>
		public List<List<Dictionary<SimonColor, SimonColor>>> ColorMaps = new List<List<Dictionary<SimonColor, SimonColor>>>();

		public SimonColor GetButtonToPress(SimonColor flashed, int numStrikes, bool serialHasVowel)
		{
			int strikeRow = numStrikes < NUM_STRIKE_ROWS ? numStrikes : NUM_STRIKE_ROWS - 1;
			return ColorMaps[serialHasVowel ? 1 : 0][strikeRow][flashed];
		}
	}
}
