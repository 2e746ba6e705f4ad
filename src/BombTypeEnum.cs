/// <summary>
/// The kind of bomb the generator builds.
/// </summary>
public enum BombTypeEnum
{
	Default
}
