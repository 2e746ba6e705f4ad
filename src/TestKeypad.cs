/*
 * Pages through the whole symbol pool on a keypad component. Start registers this component as the
 * parent of each button and gives each its index. Every button press then fills the buttons with
 * the next symbols in pool order. Both button handlers return false.
 */
using Assets.Scripts.Records;
using UnityEngine;

public class TestKeypad : BombComponent, IButtonParent
{
	public KeypadButton[] buttons;

	private int symbolIndex;

	protected override void Start()
	{
		symbolIndex = 0;

		for (int i = 0; i < buttons.Length; i++)
		{
			KeypadButton button = buttons[i];
			button.ParentComponent = this;
			button.ButtonIndex = i;
		}

		ShowNextSymbols();
	}

	private void ShowNextSymbols()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			// With 4 buttons and 10 symbols, the third press shows symbols 8 and 9 and leaves two
			// buttons blank. The reset below makes the next press start again from symbol 0.
			if (symbolIndex < SymbolPool.Symbols.Count)
			{
				buttons[i].Text.text = SymbolPool.Symbols[symbolIndex];
				symbolIndex++;
			}
			else
			{
				buttons[i].Text.text = string.Empty;
			}
		}

		if (symbolIndex >= SymbolPool.Symbols.Count)
		{
			symbolIndex = 0;
		}
	}

	public bool ButtonDown(int index)
	{
		ShowNextSymbols();
		return false;
	}

	public bool ButtonUp(int index)
	{
		return false;
	}

	public bool IsLocked()
	{
		return Bomb.HasDetonated;
	}
}
