/// <summary>
/// The side of a holdable that faces the player.
/// </summary>
public enum FaceEnum
{
	Front,
	Rear
}
