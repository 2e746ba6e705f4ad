using Assets.Scripts.Platform;
using UnityEngine;

/// <summary>
/// Mouse scheme: pointing at a selectable selects it, the left button interacts, the right button
/// backs out, and resting the pointer at a screen edge glances that way.
/// </summary>
public class MouseControls : AbstractControls
{
	/// <summary>
	/// Share of the screen, at each edge, where the pointer glances.
	/// </summary>
	public static readonly float SCREEN_BOUNDARY_PERCENT = 0.038f;

	public float BaseViewRotateSpeed = 5f;

	protected float horizontalViewRotValue;
	protected float verticalViewRotValue;

	protected void Update()
	{
		KTInputManager inputManager = KTInputManager.Instance;
		if (!inputManager.IsActiveController(this) || !IsInteractionAllowed)
		{
			return;
		}

		Vector2 mousePosition = Input.mousePosition;
		PlayerController playerController = AbstractPlatformUtil.Instance.PlayerController;

		RaycastHit hit;
		Ray ray = playerController.GetMainCamera().ScreenPointToRay(mousePosition);
		// Selectable areas are on layer 11.
		if (Physics.Raycast(ray, out hit, 1000f, 1 << 11))
		{
			SelectableArea area = hit.collider.GetComponent<SelectableArea>();
			if (area != null && area.Selectable != null)
			{
				inputManager.Select(area.Selectable);
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			inputManager.SelectableManager.HandleInteract();
		}
		if (Input.GetMouseButtonUp(0) && inputManager.GetCurrentSelectable() != null)
		{
			inputManager.GetCurrentSelectable().OnInteractEnded();
		}
		if (Input.GetMouseButtonDown(1))
		{
			inputManager.HandleCancel();
		}

		if (playerController.CameraRig.SupportsCameraGlance())
		{
			horizontalViewRotValue = CameraGlance.CalculateAxis(horizontalViewRotValue, GetGlanceAxis(mousePosition.x, Screen.width), BaseViewRotateSpeed);
			verticalViewRotValue = CameraGlance.CalculateAxis(verticalViewRotValue, -GetGlanceAxis(mousePosition.y, Screen.height), BaseViewRotateSpeed);
			playerController.RotateCamera(horizontalViewRotValue, verticalViewRotValue);
		}
	}

	/// <summary>
	/// -1 in the low edge band, 1 in the high one, 0 between.
	/// </summary>
	protected static float GetGlanceAxis(float position, float size)
	{
		float boundary = size * SCREEN_BOUNDARY_PERCENT;
		if (position < boundary)
		{
			return -1f;
		}
		if (position > size - boundary)
		{
			return 1f;
		}
		return 0f;
	}

	public override void ResetRotation()
	{
	}

	public override bool ShouldPushFloatingHoldablesBackFromCamera()
	{
		return true;
	}

	public override bool HighlightOnInteraction()
	{
		return true;
	}
}
