using Assets.Scripts;

/// <summary>
/// A mod's setup room as the game's room: the player stands where the KMSetupRoom says.
/// </summary>
public class ModSetupRoom : Room
{
	protected void Awake()
	{
		PlayerSpawnPosition = GetComponent<KMSetupRoom>().PlayerSpawnPosition;
	}
}
