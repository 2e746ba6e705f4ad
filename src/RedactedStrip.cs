using UnityEngine;

/// <summary>
/// The black bars over a locked binder entry's line; one of the patterns is shown at a time.
/// </summary>
public class RedactedStrip : MonoBehaviour
{
	public GameObject[] Strips;
}
