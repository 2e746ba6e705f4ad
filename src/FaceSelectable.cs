using System;

/// <summary>
/// Pairs a holdable's face with the Selectable that is current while that face is shown.
/// </summary>
[Serializable]
public class FaceSelectable
{
	public FaceEnum Face;
	public Selectable Selectable;
}
