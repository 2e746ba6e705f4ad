using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// What the big button's rules can ask: a tap, a hold, or (for a held button) a release while
	/// a digit shows on the timer, where SolutionMethod gives 0 when releasing now is right.
	/// </summary>
	public static class ButtonSolutions
	{
		public static readonly Solution Press = new Solution { Text = "press and immediately release the button" };

		public static readonly Solution Hold = new Solution { Text = "hold the button and see the release rules" };

		public static readonly List<Solution> ReleaseOnTimerDigit = CreateReleaseOnTimerDigit();

		private static List<Solution> CreateReleaseOnTimerDigit()
		{
			List<Solution> solutions = new List<Solution>();
			for (int i = 0; i < 10; i++)
			{
				string digit = i.ToString();
				solutions.Add(new Solution
				{
					Text = "release when the countdown timer shows a " + digit + " in any position",
					SolutionMethod = (comp, args) => comp.Bomb.GetTimer().text.text.Contains(digit) ? 0 : 1
				});
			}
			return solutions;
		}
	}
}
