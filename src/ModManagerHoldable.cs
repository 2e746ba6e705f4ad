using UnityEngine;

/// <summary>
/// The mod brochure in the setup room; once it is picked up, the mod manager opens.
/// </summary>
public class ModManagerHoldable : MonoBehaviour
{
	protected void Awake()
	{
		GetComponent<FloatingHoldable>().OnHoldComplete += delegate
		{
			SceneManager.Instance.EnterModManagerStateFromSetup();
		};
	}
}
