/*
 * Turns single-finger touch input into selection, interaction, zoom changes and rotation of the
 * held object, but only while this controller is the active one in KTInputManager. Each frame,
 * Update raycasts from the touch point onto layer 11 and highlights the touched selectable if it
 * lies under the current root selectable. It forwards pointer down and up from the
 * TouchInputCapture graphic to Interact and InteractEnded, and passes the touch position to
 * TouchRotation through HandleTouchRotation. A drag that starts off a leaf and moves more than
 * MaxRightClickHeldDelta pixels on either axis switches to free rotation through rightButtonHeld
 * until the pointer lifts. The shared SelectableManager holds the parent, spin and tilt state that
 * both this class and TouchRotation read and write.
 */
using System;
using log4net;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.Rendering;
using UnityEngine.XR;
using Assets.Scripts.Platform;
using Assets.Scripts.Input;


public class TouchControls : AbstractControls
{
	protected static log4net.ILog logger = LogManager.GetLogger("TouchControls");

	/// <summary>
	/// Assigned once in Awake from KTInputManager, and Update calls into it directly, so Awake must
	/// run first.
	/// </summary>
	protected SelectableManager selectableManager;
	/// <summary>
	/// The selectable most recently highlighted by the touch raycast. Select and Deselect keep at
	/// most one of these highlighted, and Interact acts on it.
	/// </summary>
	protected Selectable currentSelectable;

	[Tooltip("Larger value will cause the held object to rotate more with a given mouse movement.")]
	public float RotateAmountModifier;

	[Tooltip("Smaller value will slow down the smoothing tween. Higher value will reduce the smoothing amount by making it tween faster.")]
	public float RotateSmoothingSpeed;

    public KTMouseCursor Cursor;
    public NonVRHUD NonVRHUDPrefab;

	[Tooltip("Pitch rotation limit")]
	public float TiltLimitDegrees = 95f;
	public float BaseViewRotateSpeed = 5f;

	public static readonly float SCREEN_BOUNDARY_PERCENT = 0.038f;

	public static readonly float TOUCHPAD_SCROLL_TIMEOUT = 0.5f;

	[SerializeField]
	protected TouchInputCapture inputCapture;

	/// <summary>
	/// Set by a successful Interact and cleared on release or back. While it is set,
	/// HandleTouchRotation limits spin to a window around the active face.
	/// </summary>
	protected bool isButtonHeld;

	public TouchRotation TouchRotation { get; protected set; }

	protected float rightButtonHoldTime;
	/// <summary>
	/// True once a drag passes the movement threshold. While set, the touch drives TouchRotation
	/// and no new selection is made.
	/// </summary>
	protected bool rightButtonHeld;

	protected bool isTouching;
	/// <summary>
	/// Set when the press began on a leaf selectable, or on an occluder belonging to a leaf parent,
	/// and this keeps that drag from becoming a rotation.
	/// </summary>
	protected bool startedTouchOnLeaf = false;

	/// <summary>
	/// The previous frame's pointer position in screen pixels, used both for per-frame deltas and
	/// as the fallback when the pointer reads as off screen.
	/// </summary>
	Vector3 lastMousePosition;

    protected NonVRHUD nonVRHUD;

    protected bool viewRotMode;
	protected float horizontalViewRotValue;
	protected float verticalViewRotValue;

    /// <summary>
    /// The pixel distance a drag must exceed on x or y to count as a rotation drag. For example,
    /// accumulated deltas of (25, -31) cross it through y.
    /// </summary>
    protected const float MaxRightClickHeldDelta = 30f;
    protected Vector2 currentRightClickHeldDelta = Vector2.zero;

    protected bool isEnabled;
	protected bool isTwoFinger;

	// Use this for initialization
	protected void Awake()
	{
		selectableManager = KTInputManager.Instance.SelectableManager;

		rightButtonHeld = false;
		isButtonHeld = false;

		TouchRotation = new TouchRotation( this );
		isTouching = false;
		startedTouchOnLeaf = false;

    }

	// Update is called once per frame
	protected void Update()
	{
		float scroll = 0f;

		float viewRotation = 0f;

		// Only the active controller processes touches. Otherwise, a mouse button release hands
		// control to mouse input.
		if (KTInputManager.Instance.IsActiveController(this))
		{
			if (!IsInteractionAllowed)
			{
				return;
			}

            if (isTwoFinger == false)
            {
                RaycastHit hit;
                var mp = (Vector2)Input.mousePosition;
                // If a new touch is outside the screen, just use the last pos, this is the new prob with IOS shortcut swipe
                if( mp.x> Screen.width || mp.y>Screen.height || mp.x<0 || mp.y<0 )
                {
                    mp = lastMousePosition;
                }

                // Deltas are measured after the off-screen fallback, so an off-screen reading
                // yields zero movement for this frame.
                var deltaX = mp.x - lastMousePosition.x;
                var deltaY = mp.y - lastMousePosition.y;
                lastMousePosition = mp;

                Ray ray = Assets.Scripts.Platform.AbstractPlatformUtil.Instance.PlayerController.GetMainCamera().ScreenPointToRay(mp);
                Debug.DrawRay(ray.origin, ray.direction);
                int layerMask = (1 << 11);

                bool didHit = Physics.Raycast(ray, out hit, 1000f, layerMask);
                bool didHitOccluder = false;
                // Any touch count other than exactly one, including zero, throws the hit away, so
                // neither multi-finger input nor a hovering mouse selects anything.
                if (Input.touchCount != 1)
                    didHit = false;
                // treat crosshair occluder zones as being part of their device
                if (didHit)
                {
                    CrosshairOccluder occluder = hit.collider.GetComponent<CrosshairOccluder>();
                    if (occluder != null)
                    {
                        didHit = false;
                        if (selectableManager != null &&
                            selectableManager.GetCurrentParent() != null && selectableManager.GetCurrentParent().TouchOccluders != null &&
                            selectableManager.GetCurrentParent().TouchOccluders.Contains(occluder.gameObject))
                        {
                            // A hit on an occluder never selects anything. If the occluder belongs
                            // to the current parent, though, it still lets the press count as
                            // starting on a leaf.
                            didHitOccluder = true;
                        }
                    }
                }

                bool madeSelection = false;
                if (didHit && !rightButtonHeld && hit.collider.gameObject.GetComponent<SelectableArea>() != null && hit.collider.gameObject.GetComponent<SelectableArea>().Selectable != null)
                {
                	// Walks up the Parent links, stopping at null or at a node that is its own
                	// parent. The selection counts only if the current root appears somewhere on
                	// that path.
                	var touchedSelectable = hit.collider.gameObject.GetComponent<SelectableArea>().Selectable;
                	// ignore this selection if its for panel that is not the current root level; for example, interacting with icons while code wall is shown
                	var ancestor = touchedSelectable;
                	bool rootIsValid = false;
                	do
                	{
                		if (ancestor == KTInputManager.Instance.RootSelectable)
                			rootIsValid = true;
                		ancestor = ancestor.Parent;
                	} while (ancestor != null && ancestor != ancestor.Parent);
                	if (rootIsValid)
                	{
                		madeSelection = true;
                		Select(touchedSelectable);
                	}
                }
                // A miss or a rejected hit clears the highlight, so the highlight follows the
                // finger from frame to frame.
                if (!madeSelection)
                {
                    Deselect();
                }

                // While the manager is animating toward a focus target, drag deltas are not
                // accumulated and rotation is not updated.
                if (!selectableManager.IsRotatingToFocus())
                {
                    if (isTouching)
                    {
                        currentRightClickHeldDelta.x += deltaX;
                        currentRightClickHeldDelta.y += deltaY;
                    }
                    // rightButtonHeld decides between active dragging and settling toward snapped
                    // angles.
                    HandleTouchRotation(mp, rightButtonHeld);
                }

                // The parent is remembered before face selection so that a change of parent can
                // reset zoom to the new parent's DefaultZoom.
                Selectable lastSelectable = selectableManager.GetCurrentParent();
                selectableManager.HandleFaceSelection();
                if (KTInputManager.Instance.SelectableManager.GetCurrentParent() != lastSelectable && KTInputManager.Instance.SelectableManager.GetCurrentParent() != null)
                    this.SetZoom(KTInputManager.Instance.SelectableManager.GetCurrentParent().DefaultZoom, false);

                bool canStartSpacing = (selectableManager.GetCurrentParent() != null && selectableManager.GetCurrentParent().IsLeafParent() &&
                                        ((currentSelectable != null && currentSelectable.IsLeafNode()) || didHitOccluder));

                // IsPointerDown and IsPointerUp are one-frame flags from TouchInputCapture. The
                // accumulated drag is zeroed on each new press.
                if (inputCapture.IsPointerDown)
                {
                    isTouching = true;
                    currentRightClickHeldDelta = Vector2.zero;

                    Interact();

                    if (canStartSpacing)
                    {
                        startedTouchOnLeaf = true;
                    }
                }

                // Touch state is cleared before InteractEnded runs on the same release.
                if (inputCapture.IsPointerUp)
                {
                    isTouching = false;
                    startedTouchOnLeaf = false;
                }

                if (inputCapture.IsPointerUp)
                {
                    InteractEnded();
                }
                

                // A rotation drag begins only for a touch that started off a leaf, with a current
                // parent, while TouchRotation is not already rotating. For example, deltas of (12,
                // 35) exceed 30 on y, so rotation starts from the manager's current spin and tilt.
                if (isTouching && selectableManager.GetCurrentParent() != null && !startedTouchOnLeaf  && !TouchRotation.IsRotating())
                {
                    if (Mathf.Abs(currentRightClickHeldDelta.x) > MaxRightClickHeldDelta ||
                        Mathf.Abs(currentRightClickHeldDelta.y) > MaxRightClickHeldDelta)
                    {
                        rightButtonHeld = true;
                        TouchRotation.StartTouchRotation(mp, selectableManager.GetZSpin(),
                                                         selectableManager.GetHeldObjectTiltEulerAngles().x);
                    }
                }

                // Counts seconds of rotation dragging. It resets when the pointer lifts.
                if(rightButtonHeld)
                {
                    rightButtonHoldTime += Time.deltaTime;
                }

                // Clearing the flag here means the next frame's HandleTouchRotation settles
                // instead of dragging.
                if (inputCapture.IsPointerUp && rightButtonHeld)
                {
                    rightButtonHeld = false;
                    rightButtonHoldTime = 0;
                }

                HandleOSBackButton();

            }
		}
		else
		{
			// A mouse button release while another controller is active switches the control type
			// to mouse.
			if ( (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)) )
            {
				KTInputManager.Instance.SetControlType(ControlType.Mouse, false);
			}
		}
	}

	public void Select(Selectable selectable)
	{
        // Skipped when there is no root, when the selectable is already current, or when its
        // component is disabled. The old highlight is switched off before the new selectable
        // handles selection.
        if (KTInputManager.Instance.RootSelectable != null && selectable != currentSelectable && selectable.enabled)
		{
            if (currentSelectable != null) currentSelectable.SetHighlight(false);

			currentSelectable = selectable;
			currentSelectable.HandleSelect(true);
		}
	}

    public void Deselect()
	{
        if (currentSelectable != null)
        {
	        currentSelectable.SetHighlight(false);
            currentSelectable = null;
        }
	}

	public void Interact()
	{
		// Forwards the press only when this controller is active, a root exists, something is
		// highlighted, and that selectable's previous interaction has ended.
		if (KTInputManager.Instance.IsActiveController(this) && KTInputManager.Instance.RootSelectable != null  && currentSelectable != null &&  currentSelectable.HasInteractEnded)
		{
			isButtonHeld = true;
			KTInputManager.Instance.Select(currentSelectable);
			KTInputManager.Instance.SelectableManager.HandleInteract();
		}
	}

	public void InteractEnded()
	{
		// On release, if the highlighted selectable's interaction has not ended, it is selected
		// and interacted with again, and zoom resets when the parent changes. Otherwise, the
		// manager's current selectable receives OnInteractEnded. When another controller is
		// active, a release switches the control type to touch.
		if (KTInputManager.Instance.IsActiveController(this))
		{
			Selectable selectable = KTInputManager.Instance.SelectableManager.GetCurrentSelectable();

			if (selectable != null)
			{
				if (currentSelectable != null && !currentSelectable.HasInteractEnded)
				{
					KTInputManager.Instance.Select(currentSelectable);
					Selectable lastParent = KTInputManager.Instance.SelectableManager.GetCurrentParent();
					KTInputManager.Instance.SelectableManager.HandleInteract();
					Selectable parent = KTInputManager.Instance.SelectableManager.GetCurrentParent();

					if (lastParent != parent && parent != null)
					{
						this.SetZoom(parent.DefaultZoom, false);
					}
				}
				else
				{
					selectable.OnInteractEnded();
				}
			}

			isButtonHeld = false;
		}
		else
		{
			KTInputManager.Instance.SetControlType(ControlType.Touch, false);
		}
	}

	public void HandleBackButtonPress()
	{
		if (KTInputManager.Instance.IsActiveController(this))
		{
			isButtonHeld = false;

			// Backs out one level through HandleCancel, resets zoom if the parent changed to a
			// non-null one, and plays the selection tick sound.
			Selectable lastParent = selectableManager.GetCurrentParent();
			selectableManager.HandleCancel();

			if (KTInputManager.Instance.SelectableManager.GetCurrentParent() != lastParent && KTInputManager.Instance.SelectableManager.GetCurrentParent() != null) 
				SetZoom(selectableManager.GetCurrentParent().DefaultZoom, false);
			MasterAudio.PlaySound3DAtTransformAndForget("selectiontick", transform);
		}
	}

	public override void ResetRotation()
    {
	}

	public override bool ShouldPushFloatingHoldablesBackFromCamera()
	{
		return true;
	}

	public void HandleRotateUpPressed()
	{
		// Queues a quarter turn for the settle step, with the sign flipped when the manager
		// reports a start on the back face. The value goes in AddSettleOffset's second argument,
		// which TouchRotation adds to the pitch target.
		float yawOffset = KTInputManager.Instance.SelectableManager.StartedOnBackFace() ? -90f : 90f;

		TouchRotation.AddSettleOffset( 0f, yawOffset );
	}

	public void HandleRotateDownPressed()
	{
		float yawOffset = KTInputManager.Instance.SelectableManager.StartedOnBackFace() ? 90f : -90f;

		TouchRotation.AddSettleOffset( 0f, yawOffset );
	}

	public void HandleRotateLeftPressed()
	{
		// A value in the first argument settles the yaw target, which HandleTouchRotation maps
		// onto spin.
		TouchRotation.AddSettleOffset( 90f, 0f );
	}

	public void HandleRotateRightPressed()
	{
		TouchRotation.AddSettleOffset( -90f, 0f );
	}

	public void HandleRollLeftPressed()
	{
		TouchRotation.AddSettleOffset( -90f, 0f );
	}

	public void HandleRollRightPressed()
	{
		TouchRotation.AddSettleOffset( 90f, 0f );
	}

	private void OnApplicationFocus(bool hasFocus) {
		// Losing focus clears the drag flag, so rotation settles instead of dragging once updates
		// resume.
		if (!hasFocus)
			rightButtonHeld = false;
	}

	private void HandleTouchRotation( Vector3 mousePosition, bool mouseInputActive )
	{
		// Skips pass-through parents so that the match check below uses the nearest parent that is
		// not pass-through.
		Selectable currentParent = selectableManager.GetCurrentParent();
		while ( currentParent != null && currentParent.IsPassThrough )
		{
			currentParent = currentParent.Parent;
		}

		FloatingHoldable currentFloatingHoldable = selectableManager.GetCurrentFloatingHoldable();

		// Verify that the selectable and floating holdable wrapper matches.
		if ( currentParent != null && currentFloatingHoldable != null && currentFloatingHoldable.gameObject != currentParent.gameObject )
		{
			return;
		}

		// current tilt
		Vector3 tilt = selectableManager.GetHeldObjectTiltEulerAngles();
		// current spin
		float spin = selectableManager.GetZSpin();

		// TouchRotation receives spin as its yaw and tilt.x as its pitch, so minYaw and maxYaw
		// bound spin. They stay unbounded unless a press is held.
		float yaw = tilt.x;
		float minYaw = float.MinValue;
		float maxYaw = float.MaxValue;
		if ( isButtonHeld )
		{
			// With a press held on the front face, spin above 270 allows 290 to 430, spin below
			// 100 allows -70 to 70, and spin in between stays unbounded. Any other face allows 110
			// to 250.
			if ( selectableManager.GetActiveFace() == FaceEnum.Front )
			{
				if ( spin > 270 )
				{
					minYaw = 270 + 20f;
					maxYaw = 360f + 70f;
				}
				else if ( spin < 100 )
				{
					minYaw = -70f;
					maxYaw = 0f + 70f;
				}
			}
			else
			{
				minYaw = 180 - 70f;
				maxYaw = 180f + 70f;
			}
		}

		//constant pitch assignments
		float minPitch = -TiltLimitDegrees;
		// Pitch is limited by TiltLimitDegrees, which gives plus or minus 95 with the default
		// value.
		float maxPitch = TiltLimitDegrees;

		float spinTarget;
		float tiltTarget;
		if ( mouseInputActive )
		{
			TouchRotation.UpdateTouchRotation( mousePosition, spin, yaw, selectableManager.StartedOnBackFace(),
											   minYaw, maxYaw, minPitch, maxPitch, out spinTarget, out tiltTarget, rightButtonHeld );
		}
		else
		{
			TouchRotation.SettleTouchRotation( spin, yaw, selectableManager.StartedOnBackFace(),
											   minYaw, maxYaw, minPitch, maxPitch, out spinTarget, out tiltTarget );
		}

		tilt.x = tiltTarget;
		// The spin change is also taken from tilt.z. For example, spin 100 with a target of 96
		// lowers tilt.z by 4.
		tilt.z -= ( spin - spinTarget );

		Quaternion newrotation = Quaternion.Euler( tilt );

		selectableManager.SetZSpin( spinTarget );

		// In order to prevent movement of credit UI panel during auto snap-in and free-roam
		if ( currentFloatingHoldable == null || !currentFloatingHoldable.CanBeRotated )
		{
			// Non-rotatable holdables keep the base rotation, and their stored tilt is not
			// updated, although the spin above is still written.
			selectableManager.SetControlsRotation( selectableManager.GetBaseHeldObjectTransform().rotation );
		}
		else
		{
			selectableManager.SetHeldObjectTiltEulerAngles( tilt );
			selectableManager.SetControlsRotation( selectableManager.GetBaseHeldObjectTransform().rotation * newrotation );
		}
	}

	public override bool HighlightOnInteraction()
	{
		return false;
	}

	public void Enable()
	{
        isEnabled = true;
    }

    protected void HandleZoom(float delta, bool zoomHeld, float minZoom, float maxZoom)
    {
        if (SceneManager.Instance != null)
        {
            // While held, zoom may overshoot the range by 20 percent on each side. For example,
            // min 1 and max 3 allow 0.6 to 3.4 while held and 1 to 3 otherwise.
            float zoomLevel = SceneManager.Instance.PlayerController.CameraRig.GetZoomLevel() + delta;
            if (zoomHeld)
                zoomLevel = Mathf.Clamp(zoomLevel, minZoom - (maxZoom - minZoom) * 0.2f, maxZoom + (maxZoom-minZoom) * 0.2f);
            else
                zoomLevel = Mathf.Clamp(zoomLevel, minZoom, maxZoom);
            SceneManager.Instance.PlayerController.CameraRig.SetZoomLevel(zoomLevel, zoomHeld);
        }
    }

    protected void SetZoom(float zoomLevel, bool zoomHeld)
    {
        if (SceneManager.Instance != null)
        {
            SceneManager.Instance.PlayerController.CameraRig.SetZoomLevel(zoomLevel, zoomHeld);
        }
    }

    protected void HandleOSBackButton()
    {
        // for android only
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // On Escape, an active web manual is closed first. Otherwise, the room menu opens when
            // there is no parent, or when the root is current and a main menu exists. In any other
            // case it backs out one level.
            if (SceneManager.Instance.SetupState != null && SceneManager.Instance.SetupState.WebManual != null && SceneManager.Instance.SetupState.WebManual.isActiveAndEnabled)
            {
                SceneManager.Instance.SetupState.WebManual.ExitInGameManualMode();
            }
            else if (selectableManager.GetCurrentParent() == null || 
                (selectableManager.GetCurrentParent() == KTInputManager.Instance.RootSelectable && SceneManager.Instance.CurrentRoom.MainMenu != null))
            {
                if (SceneManager.Instance != null && SceneManager.Instance.CurrentRoom != null)
                    SceneManager.Instance.CurrentRoom.ShowMenu();
            }
            else
            {
                HandleBackButtonPress();
            }
        }
    }

}
