using Assets.Scripts;
using Assets.Scripts.VR;
using TMPro;
using UnityEngine;

/// <summary>
/// Copies the bomb timer's displayed text, not its raw time, so the mirror shows exactly what the
/// bomb shows.
/// </summary>
public class MirrorOverlayBombTimer : MonoBehaviour
{
	public TextMeshPro Text;
	public GameObject ParentGO;

	private void LateUpdate()
	{
		// Only show during gameplay.
		if (SceneManager.Instance != null &&
			SceneManager.Instance.GameplayState != null &&
			SceneManager.Instance.GameplayState.Bomb != null &&
			SceneManager.Instance.GameplayState.Bomb.GetTimer() != null &&
			SceneManager.Instance.GameplayState.Bomb.GetTimer().text != null &&
			SceneManager.Instance.GameplayState.Bomb.GetTimer().text.text != null &&
			SceneManager.Instance.GameplayState.Bomb.gameObject != null &&
			SceneManager.Instance.GameplayState.Bomb.gameObject.activeInHierarchy &&
			// Don't show the timer on my device, only shows on the mirrored display.
			AbstractVRDevice.Instance != null &&
			AbstractVRDevice.Instance.IsMirrorDisplay() &&
			// Hide the display if desired.
			DemoManager.Instance != null &&
			DemoManager.Instance.Settings != null && !DemoManager.Instance.Settings.HideTimerInMirrorOverlay)
		{
			// ParentGO is toggled every frame; each missing condition hides it instead of
			// throwing.
			ParentGO.SetActive(true);
			Text.text = SceneManager.Instance.GameplayState.Bomb.GetTimer().text.text;
		}
		else
		{
			// Hide the overlay.
			ParentGO.SetActive(false);
		}
	}
}
