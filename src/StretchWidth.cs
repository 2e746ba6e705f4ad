/*
 * Scales this object's x axis to the screen aspect ratio at start and again on every resolution
 * change reported by AbstractPlatformUtil, then unsubscribes when destroyed.
 */
using Assets.Scripts.Platform;
using UnityEngine;

public class StretchWidth : MonoBehaviour
{
	protected AbstractPlatformUtil abstractPlatformUtil;

	protected virtual void Start()
	{
		// Make sure it's positioned correctly.
		Position(Screen.width, Screen.height);

		// Resize whenever the resolution changes.
		AbstractPlatformUtil.Instance.OnResolutionChange += OnResolutionChange;
		// The instance is kept so that OnDestroy unsubscribes from the same object it subscribed
		// to.
		abstractPlatformUtil = AbstractPlatformUtil.Instance;
	}

	protected virtual void OnDestroy()
	{
		if (abstractPlatformUtil != null)
		{
			abstractPlatformUtil.OnResolutionChange -= OnResolutionChange;
		}
	}

	protected void OnResolutionChange(int newScreenWidth, int newScreenHeight, bool fullScreen)
	{
		Position(newScreenWidth, newScreenHeight);
	}

	protected virtual void Position(int screenWidth, int screenHeight)
	{
		if (screenHeight != 0)
		{
			Vector3 nextScale = transform.localScale;
			// Only x changes: a 1920×1080 screen gives 1920/1080 ≈ 1.78, while a zero height is
			// skipped because it would give an infinite or NaN scale.
			nextScale.x = (float)screenWidth / screenHeight;
			transform.localScale = nextScale;
		}
	}
}
