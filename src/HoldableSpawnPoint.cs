using UnityEngine;

/// <summary>
/// Where a holdable rests in a room, the target it is held at, and its cell in the room's
/// selection grid.
/// </summary>
public class HoldableSpawnPoint : MonoBehaviour
{
	public HoldableTarget HoldableTarget;

	public int SelectableIndexX;

	public int SelectableIndexY;
}
