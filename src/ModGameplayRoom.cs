using Assets.Scripts;

/// <summary>
/// A mod's gameplay room as the game's room: the player stands where the KMGameplayRoom says.
/// </summary>
public class ModGameplayRoom : Room
{
	protected void Awake()
	{
		PlayerSpawnPosition = GetComponent<KMGameplayRoom>().PlayerSpawnPosition;
	}
}
