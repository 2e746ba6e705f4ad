using UnityEngine;

/// <summary>
/// What the monitor shows while a headset is worn. At the start of a round it can warn spectators
/// not to read the bomb out to the defuser.
/// </summary>
public class MirroredDisplayOverlay : MonoBehaviour
{
	public GameObject SpectatorWarning;
	public float SpectatorWarningTime = 8f;

	public void ShowSpecatorWarning()
	{
		SpectatorWarning.SetActive(true);
		CancelInvoke("HideSpectatorWarning");
		Invoke("HideSpectatorWarning", SpectatorWarningTime);
	}

	protected void HideSpectatorWarning()
	{
		SpectatorWarning.SetActive(false);
	}
}
