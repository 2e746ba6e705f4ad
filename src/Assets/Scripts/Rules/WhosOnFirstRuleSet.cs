using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// The display word tells which button to read; that button's word has a list of words, and
	/// the first of them shown on a button is the one to press.
	/// </summary>
	public class WhosOnFirstRuleSet : AbstractRuleSet
	{
		public static readonly List<string> DisplayTerms = new List<string>
		{
			"WhosOnFirst/display_01", "WhosOnFirst/display_02", "WhosOnFirst/display_03", "WhosOnFirst/display_04",
			"WhosOnFirst/display_05", "WhosOnFirst/display_06", "WhosOnFirst/display_07", "WhosOnFirst/display_08",
			"WhosOnFirst/display_09", "WhosOnFirst/display_10", "WhosOnFirst/display_11", "WhosOnFirst/display_12",
		};

		/// <summary>
		/// Groups of button words; a module shows six words of one group.
		/// </summary>
		public static readonly List<List<string>> KeypadTerms = new List<List<string>>
		{
			new List<string>
			{
				"WhosOnFirst/button_01", "WhosOnFirst/button_02", "WhosOnFirst/button_03", "WhosOnFirst/button_04",
				"WhosOnFirst/button_05", "WhosOnFirst/button_06", "WhosOnFirst/button_07", "WhosOnFirst/button_08",
			},
			new List<string>
			{
				"WhosOnFirst/button_09", "WhosOnFirst/button_10", "WhosOnFirst/button_11", "WhosOnFirst/button_12",
				"WhosOnFirst/button_13", "WhosOnFirst/button_14", "WhosOnFirst/button_15", "WhosOnFirst/button_16",
			},
		};

		/// <summary>
		/// Display term to the position (0..5) of the button to read.
		/// </summary>
		public Dictionary<string, int> DisplayPositions = new Dictionary<string, int>();

		/// <summary>
		/// Button term to the words of its group in the order to look for them.
		/// </summary>
		public Dictionary<string, List<string>> Precedence = new Dictionary<string, List<string>>();

		public bool ButtonPushed(WhosOnFirstComponent component, int index)
		{
			// Between stages the display is blank (index -1), and no button is the one to press.
			if (component.CurrentDisplayTermIndex < 0)
			{
				return false;
			}
			string displayTerm = DisplayTerms[component.CurrentDisplayTermIndex];
			string readTerm = component.Buttons[DisplayPositions[displayTerm]].GetTerm();
			string solutionTerm = null;
			foreach (string term in Precedence[readTerm])
			{
				foreach (KeypadButton button in component.Buttons)
				{
					if (button.GetTerm() == term)
					{
						solutionTerm = term;
						break;
					}
				}
				if (solutionTerm != null)
				{
					break;
				}
			}
			logger.DebugFormat("Display {0}: read {1}, press {2}; pushed {3}", displayTerm, readTerm, solutionTerm, component.Buttons[index].GetTerm());
			return component.Buttons[index].GetTerm() == solutionTerm;
		}
	}
}
