using UnityEngine;

/// <summary>
/// The mod brochure in the setup room; picking it up opens the mod manager.
/// </summary>
public class ModManagerHoldable : MonoBehaviour
{
	protected void Awake()
	{
		GetComponent<Selectable>().OnInteract = delegate
		{
			SceneManager.Instance.EnterModManagerStateFromSetup();
			return true;
		};
	}
}
