using System.Collections.Generic;

namespace Assets.Scripts.Rules
{
	/// <summary>
	/// Each keypad shows four symbols from one column (pList); they are pressed in the order
	/// they appear in that column.
	/// </summary>
	public class KeypadRuleSet : AbstractRuleSet
	{
		public List<List<string>> PLists = new List<List<string>>();

		public int GetPListIndex()
		{
			return UnityEngine.Random.Range(0, PLists.Count);
		}

		/// <summary>
		/// count different symbols of the column, in random order.
		/// </summary>
		public List<string> GetSymbols(int pListIndex, int count)
		{
			List<string> symbols = new List<string>(PLists[pListIndex]);
			symbols.Shuffle();
			return symbols.GetRange(0, count);
		}

		/// <summary>
		/// Whether the pushed button is the next one to press.
		/// </summary>
		public bool ButtonPushed(int pListIndex, int index, KeypadButton[] buttons)
		{
			int solution = GetNextSolutionIndex(pListIndex, buttons);
			logger.DebugFormat("Keypad button {0} pushed, next in order is {1}", index, solution);
			return index == solution;
		}

		/// <summary>
		/// The button not yet down whose symbol comes first in the column.
		/// </summary>
		public int GetNextSolutionIndex(int pListIndex, KeypadButton[] buttons)
		{
			List<string> pList = PLists[pListIndex];
			int next = -1;
			for (int i = 0; i < buttons.Length; i++)
			{
				if (!buttons[i].IsStayingDown && (next == -1 || pList.IndexOf(buttons[i].GetValue()) < pList.IndexOf(buttons[next].GetValue())))
				{
					next = i;
				}
			}
			return next;
		}

		/// <summary>
		/// A button not yet down that is not the next one to press.
		/// </summary>
		public int GetNextStrikeIndex(int pListIndex, KeypadButton[] buttons)
		{
			int solution = GetNextSolutionIndex(pListIndex, buttons);
			for (int i = 0; i < buttons.Length; i++)
			{
				if (i != solution && !buttons[i].IsStayingDown)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
