using System;

/// <summary>
/// Puts a Selectable into a given slot of a parent's Children grid.
/// </summary>
[Serializable]
public class SelectableAssignment
{
	public int Index;
	public Selectable Selectable;
}
