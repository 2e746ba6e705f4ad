using System;

namespace Assets.Scripts.Components.VennWire
{
	/// <summary>
	/// A Venn wire's colours; a two-coloured wire is the combination of two flags.
	/// </summary>
	[Flags]
	public enum VennWireColor
	{
		White = 1,
		Red = 2,
		Blue = 4
	}
}
