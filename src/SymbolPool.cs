using System.Collections.Generic;

/// <summary>
/// Every symbol the keypad can show. Each symbol has a language-table term whose text is the
/// symbol's glyph.
/// </summary>
public static class SymbolPool
{
	public static readonly List<string> Symbols = new List<string>
	{
		"☀", "☁", "☂", "☃", "★", "☎", "☘", "☠", "☢",
		"☯", "♞", "♠", "♣", "♥", "♦", "♪", "⚓", "⚡",
		"✂", "✈", "✉", "✎", "✿", "❄", "⌛", "⚙", "☕"
	};

	public static string GetTermForSymbol(string symbol)
	{
		return string.Format("Keypad/symbol_{0:00}", Symbols.IndexOf(symbol) + 1);
	}
}
