using Assets.Scripts.Platform;
using UnityEngine;

/// <summary>
/// Mouse scheme: pointing at a selectable selects it, the left button presses it, a right click
/// backs out, dragging with the right button held turns the held object, and resting the pointer
/// at a screen edge glances that way.
/// </summary>
public class MouseControls : AbstractControls
{
	/// <summary>
	/// Share of the screen, at each edge, where the pointer glances.
	/// </summary>
	public static readonly float SCREEN_BOUNDARY_PERCENT = 0.038f;

	public float BaseViewRotateSpeed = 5f;

	/// <summary>
	/// Degrees the held object turns for a drag the height of the screen.
	/// </summary>
	public float RotateSpeed = 360f;

	public float TiltLimitDegrees = 95f;

	/// <summary>
	/// Pixels, on either axis, the pointer must move with the right button held before the drag
	/// turns the held object instead of backing out on release.
	/// </summary>
	protected const float MaxRightClickHeldDelta = 30f;

	protected float horizontalViewRotValue;
	protected float verticalViewRotValue;

	protected Vector2 lastMousePosition;
	protected Vector2 currentRightClickHeldDelta;
	protected bool isRotating;

	protected void Update()
	{
		KTInputManager inputManager = KTInputManager.Instance;
		if (!inputManager.IsActiveController(this) || !IsInteractionAllowed)
		{
			return;
		}

		Vector2 mousePosition = Input.mousePosition;
		Vector2 mouseDelta = mousePosition - lastMousePosition;
		lastMousePosition = mousePosition;
		PlayerController playerController = AbstractPlatformUtil.Instance.PlayerController;
		SelectableManager selectableManager = inputManager.SelectableManager;

		RaycastHit hit;
		Ray ray = playerController.GetMainCamera().ScreenPointToRay(mousePosition);
		Selectable pointedSelectable = null;
		// Selectable areas are on layer 11. Nothing is pointed at while the held object turns.
		if (!isRotating && Physics.Raycast(ray, out hit, 1000f, 1 << 11))
		{
			SelectableArea area = hit.collider.GetComponent<SelectableArea>();
			if (area != null && area.Selectable != null)
			{
				pointedSelectable = area.Selectable;
				inputManager.Select(pointedSelectable);
			}
		}

		// A click presses what the pointer is on; on nothing it presses nothing, though the last
		// selection stays.
		if (Input.GetMouseButtonDown(0) && pointedSelectable != null)
		{
			inputManager.SelectableManager.HandleInteract();
		}
		if (Input.GetMouseButtonUp(0) && inputManager.GetCurrentSelectable() != null)
		{
			inputManager.GetCurrentSelectable().OnInteractEnded();
		}
		if (Input.GetMouseButtonDown(1))
		{
			currentRightClickHeldDelta = Vector2.zero;
		}
		if (Input.GetMouseButton(1) && !isRotating && selectableManager.GetCurrentFloatingHoldable() != null)
		{
			currentRightClickHeldDelta += mouseDelta;
			isRotating = Mathf.Abs(currentRightClickHeldDelta.x) > MaxRightClickHeldDelta || Mathf.Abs(currentRightClickHeldDelta.y) > MaxRightClickHeldDelta;
		}
		if (Input.GetMouseButtonUp(1))
		{
			if (!isRotating)
			{
				inputManager.HandleCancel();
			}
			isRotating = false;
		}

		// As the gamepad's stick does, every frame sets the held object's rotation, turned by the
		// drag; a keypad rotating to focus is left alone.
		if (!selectableManager.IsRotatingToFocus())
		{
			RotateHeldObject(selectableManager, isRotating ? mouseDelta : Vector2.zero);
		}
		selectableManager.HandleFaceSelection();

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

	/// <summary>
	/// A drag across spins the held object from face to face; a drag up or down tilts it, flipped
	/// when the object was taken up on its back face.
	/// </summary>
	protected void RotateHeldObject(SelectableManager selectableManager, Vector2 mouseDelta)
	{
		float degreesPerPixel = RotateSpeed / Screen.height;
		float zSpin = selectableManager.GetZSpin();
		float newZSpin = Mathf.Repeat(zSpin - mouseDelta.x * degreesPerPixel, 360f);

		Vector3 eulerAngle = selectableManager.GetHeldObjectTiltEulerAngles();
		float tilt = mouseDelta.y * degreesPerPixel * (selectableManager.StartedOnBackFace() ? -1f : 1f);
		eulerAngle.x = Mathf.Clamp(eulerAngle.x + tilt, -TiltLimitDegrees, TiltLimitDegrees);
		eulerAngle.z -= zSpin - newZSpin;

		selectableManager.SetZSpin(newZSpin);
		selectableManager.SetHeldObjectTiltEulerAngles(eulerAngle);
		selectableManager.SetControlsRotation(selectableManager.GetBaseHeldObjectTransform().rotation * Quaternion.Euler(eulerAngle));
	}

	/// <summary>
	/// A newly held object starts still: a turn in progress ends with it.
	/// </summary>
	public override void ResetRotation()
	{
		isRotating = false;
		currentRightClickHeldDelta = Vector2.zero;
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
