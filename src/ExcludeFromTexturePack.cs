/*
 * Component holding two per-object flags, both true by default, and no behaviour.
 */
using UnityEngine;

public class ExcludeFromTexturePack : MonoBehaviour
{
	public bool ExcludeFromBuildTime = true;
	public bool ExcludeFromRuntime = true;
}
