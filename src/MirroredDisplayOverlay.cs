using Assets.Scripts;
using UnityEngine;

/// <summary>
/// What the monitor shows while a headset is worn: the bomb's timer, and the scoreboard when the
/// demo settings ask for it. At the start of a round it can warn spectators not to read the bomb
/// out to the defuser.
/// </summary>
public class MirroredDisplayOverlay : MonoBehaviour
{
	public GameObject SpectatorWarning;
	public GameObject Scoreboard;
	public float SpectatorWarningTime = 8f;

	protected void LateUpdate()
	{
		Scoreboard.SetActive(DemoManager.Instance.Settings != null && DemoManager.Instance.Settings.ShowScoreboardInMirrorOverlay);
	}

	public void ShowSpectatorWarning()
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
