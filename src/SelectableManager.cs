/*
 * Tracks a selection inside a tree of Selectable objects and moves it on interact, cancel and
 * direction input. The selection is never stored: it is always the current child of a stored
 * parent. Interacting drills down and can hold a FloatingHoldable. Cancelling climbs back up and
 * lets go when the parent being left is holdable. For the held object it owns three child
 * transforms whose rotations are tweened with LeanTween or set by other input code, and a z spin
 * that picks the front or rear face. Start must run first, because it creates those transforms.
 */
using UnityEngine;
using Assets.Scripts.Props;
using Assets.Scripts.Input;
using JetBrains.Annotations;

#pragma warning disable 618, 219

public class SelectableManager : MonoBehaviour
{
	/// <summary>
	/// Raised only by SetHeldObjectTiltEulerAngles when the value really changes; Hold and the end
	/// of a focus rotation reset the tilt directly without raising it.
	/// </summary>
	public delegate void HeldObjectTiltChanged(Vector3 newValue);
	public HeldObjectTiltChanged OnHeldObjectTiltChangedExternally;

    /// <summary>
    /// Parent whose current child is the selection; GetCurrentSelectable derives the selection from
    /// it.
    /// </summary>
    protected Selectable currentParent;
    /// <summary>
    /// While set, HandleCancel does nothing when it is the current parent, and
    /// HandleDirectionChange never moves to a neighbour.
    /// </summary>
    protected Selectable lockedSelectable;
    protected FloatingHoldable currentFloatingHoldable;

    /// <summary>
    /// True from the start of RotateControlsToFocus until its tween completes.
    /// </summary>
    protected bool isRotatingToFocus;
    /// <summary>
    /// Records whether the rear face was active when an interaction began holding or focusing;
    /// ClearSelection resets it.
    /// </summary>
    protected bool startedOnBackFace;


    protected Transform baseHeldObjectTransform; //used for making the base object look away from the camera, continually, even when its Z has been spun (similar to ControlsRotation)
    protected GameObject controlsInspectRotationGO; //used for the final rotation of the object being inspected; this is what the player is viewing directly
    protected GameObject controlsRotationGO; //used for keeping track of the local rotation being extapolated from controller inputs

	/// <summary>
	/// Spin in degrees read by HandleFaceSelection; set to 180 when holding or finishing a focus
	/// with the rear face active, otherwise 0, and written by others through SetZSpin.
	/// </summary>
	protected float zSpin = 0.0f;

    protected Vector3 heldObjectTiltEulerAngles = Vector3.zero;

    /// <summary>
    /// Tween endpoints are captured once so each per-frame callback slerps between fixed rotations
    /// rather than from a moving one.
    /// </summary>
    protected Quaternion baseHeldObjectSlerpStartRotation;
    protected Quaternion baseHeldObjectSlerpEndRotation;
    protected Quaternion controlsGORotationSlerpStartRotation;
    protected Quaternion controlsGORotationSlerpEndRotation;

    /// <summary>
    /// Dead zone in degrees around 90 and 270 in which HandleFaceSelection keeps the current face,
    /// so small wobbles near the edge do not flip faces.
    /// </summary>
    public float FaceSelectionAngleFuzz = 10.0f;

	/// <summary>
	/// When true, selections are highlighted even if the input manager does not ask for
	/// highlighting.
	/// </summary>
	public bool IsSecondScreen;

	/// <summary>
	/// Every assignment, including null, starts or stops the touch interaction hint.
	/// </summary>
	protected Selectable CurrentParent
	{
		get { return currentParent; }
		set
		{
			currentParent = value;
			if (currentParent != null && currentParent.ShowTouchInteractionHint)
			{
				InteractionHint.Instance.StartHint();
			}
			else
			{
				InteractionHint.Instance.StopHint();
			}
		}
	}

	public Transform ControlsInspectTransform
	{
		get { return controlsInspectRotationGO.transform; }
	}

    protected static log4net.ILog logger =
        log4net.LogManager.GetLogger("Input");

    /// <summary>
    /// Base and inspect transforms are children of this object and controls is a child of inspect,
    /// so the controls' world rotation combines the inspect rotation with its own local rotation.
    /// </summary>
    void Start()
    {
        //set up the transforms for communicating how to rotate held objects

        //this GO rotates constantly to always face away from the viewer, even as the head rotates, etc.
        GameObject baseHeldObject = new GameObject("BaseHeldObjectTransform");
        baseHeldObject.transform.parent = transform;
        baseHeldObjectTransform = baseHeldObject.transform;

        controlsInspectRotationGO = new GameObject("ControlsInspectRotation");
        controlsInspectRotationGO.transform.parent = this.transform;

        controlsRotationGO = new GameObject("ControlsRotation");
        controlsRotationGO.transform.parent = controlsInspectRotationGO.transform;
    }

    /// <summary>
    /// Select already configures areas before the parent changes; the second call runs with the new
    /// parent in place.
    /// </summary>
    public void SelectRootDefault()
    {
        if (KTInputManager.Instance.RootSelectable != null)
        {
            Select(KTInputManager.Instance.RootSelectable, false);
            ConfigureSelectableAreas(KTInputManager.Instance.RootSelectable);
        }
    }

    /// <summary>
    /// The selection is made before the lock is stored, then the lock keeps cancel and direction
    /// input from leaving it.
    /// </summary>
    public void LockSelection(Selectable selectable)
    {
        Select(selectable, true);
        lockedSelectable = selectable;
    }

    public void UnlockSelection()
    {
        lockedSelectable = null;
    }

    public void HandleInteract()
    {
        Selectable selectable = GetCurrentSelectable();
        logger.DebugFormat("HandleInteract {0}", selectable);
        if (selectable != null)
        {
            // A selectable that wants focus makes the held object focus on it, with both rotation
            // flags taken from the input manager.
            if (selectable.FocusOnInteraction && currentFloatingHoldable != null)
            {
                bool shouldRotateOnFocus = KTInputManager.Instance.ShouldRotateOnFocus();
                currentFloatingHoldable.Focus(selectable.transform, selectable.GetFocusDistance(), shouldRotateOnFocus, shouldRotateOnFocus, currentFloatingHoldable.FocusTime);

                startedOnBackFace = currentFloatingHoldable.ActiveFace == FaceEnum.Rear;
            }

            // If the interacted selectable is itself holdable it is held, replacing any previous
            // holdable.
            FloatingHoldable floatingHoldable = selectable.GetComponent<FloatingHoldable>();
            if (floatingHoldable != null)
            {
                Hold(floatingHoldable);
                startedOnBackFace = floatingHoldable.ActiveFace == FaceEnum.Rear;
            }

            // The selectable's own HandleInteract reports whether to drill in. If so, the old
            // parent is defocused and the new current selectable's current child is selected,
            // which moves the parent down one level. If that result is pass-through, one more
            // level is descended.
            bool shouldUseInteractCameraTransition = selectable.HandleInteract();
            if (shouldUseInteractCameraTransition && selectable != null)
            {
                if (CurrentParent != null && CurrentParent.OnDefocus != null)
                    CurrentParent.OnDefocus();

                Selectable nextSelectable = GetCurrentSelectable();
                if (nextSelectable != null)
                {
                    logger.DebugFormat("HandleInteract: Selecting child of {0}, which is {1}.", selectable, nextSelectable);
                    if (nextSelectable.GetCurrentChild() != null)
                    {
                        Select(nextSelectable.GetCurrentChild(), false);
                    }

                    if (GetCurrentSelectable().IsPassThrough)
                    {
                        Select(GetCurrentSelectable().GetCurrentChild(), false);
                    }
                }
            }
        }
        else if (CurrentParent != null)
        {
            CurrentParent.HandleInteract();
        }
    }

    public void Select(Selectable newSelectable, bool playSound)
    {
        // Null or already-selected targets are ignored, so repeated input does not re-run deselect
        // and select callbacks.
        if (newSelectable == null || newSelectable == GetCurrentSelectable())
        {
            return;
        }

        if (GetCurrentSelectable() != null)
        {
            GetCurrentSelectable().HandleDeselect(newSelectable);
        }

        // Runs before CurrentParent changes, so the drill-away check compares against the old
        // parent.
        ConfigureSelectableAreas(newSelectable);

        if (CurrentParent != null && CurrentParent != newSelectable.Parent && CurrentParent.OnDefocus != null)
        {
            CurrentParent.OnDefocus();
        }

        // A top-level selectable becomes its own parent, so GetCurrentSelectable then returns its
        // current child, not the selectable itself.
        if (newSelectable.Parent == null)
        {
            CurrentParent = newSelectable;
        }
        else
        {
            CurrentParent = newSelectable.Parent;
            CurrentParent.LastSelectedChild = newSelectable;
        }

        // HandleSelect receives playSound only when highlighting is requested or this is the
        // second screen.
        if (KTInputManager.Instance.HighlightOnInteraction() || IsSecondScreen)
        {
            if (GetCurrentSelectable() != null)
            {
                logger.DebugFormat("Select {0}", newSelectable.name);
                GetCurrentSelectable().HandleSelect(playSound);
            }
        }
    }

    /// <summary>
    /// Climbs one level: the parent's parent becomes the new parent.
    /// </summary>
    public void HandleCancel()
    {
        if (CurrentParent == lockedSelectable)
        {
            return;
        }

        // At the top level the cancel goes to the current selectable but the selection does not
        // move.
        if (CurrentParent.Parent == null)
        {
            if (GetCurrentSelectable() != null)
            {
                GetCurrentSelectable().HandleCancel();
            }
            return;
        }

        if (GetCurrentSelectable() != null)
        {
            GetCurrentSelectable().HandleDeselect(CurrentParent);
        }

        logger.DebugFormat("HandleCancel: {0} (parent is {1})", GetCurrentSelectable(), CurrentParent);
        // The climb happens only when the selectable's HandleCancel returns true, although it has
        // already been deselected. Areas are reconfigured for the parent, a holdable parent is let
        // go, and a focusing parent is defocused.
        if (GetCurrentSelectable() != null && GetCurrentSelectable().HandleCancel())
        {
            ConfigureSelectableAreas(CurrentParent);
            FloatingHoldable heldObject = CurrentParent.GetComponent<FloatingHoldable>();
            if (heldObject != null)
            {
                LetGo();
            }

            logger.DebugFormat("HandleCancel: Selecting parent of {0}, which is {1}", GetCurrentSelectable(), CurrentParent);
            if (CurrentParent.FocusOnInteraction && currentFloatingHoldable != null)
            {
                bool shouldRotateOnFocus = KTInputManager.Instance.ShouldRotateOnFocus();
                currentFloatingHoldable.Defocus(shouldRotateOnFocus, shouldRotateOnFocus);
            }


            CurrentParent = CurrentParent.Parent;

            if (CurrentParent != null)
            {
                // A pass-through selection reached by climbing triggers another cancel, so
                // pass-through levels are skipped on the way up.
                if (GetCurrentSelectable() != null && GetCurrentSelectable().IsPassThrough)
                {
                    HandleCancel();
                }
                if (KTInputManager.Instance.HighlightOnInteraction() || IsSecondScreen)
                {
                    if (GetCurrentSelectable() != null)
                    {
                        logger.DebugFormat("Select {0}", GetCurrentSelectable().name);
                        GetCurrentSelectable().HandleSelect(playSound: false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ignored in motion control mode. Any held object is let go first. The camera moves to the
    /// holdable's target, and the controls' local rotation copies the holdable's world rotation.
    /// Tilt is reset and spin set to match the active face, then the input manager's rotation is
    /// reset.
    /// </summary>
    public void Hold(FloatingHoldable holdable)
    {
        if (KTInputManager.Instance.IsMotionControlMode())
            return;

        if (currentFloatingHoldable != null)
        {
            LetGo();
        }
            
        SceneManager.Instance.PlayerController.MoveCameraToHoldableTarget(holdable.HoldableTarget);

        currentFloatingHoldable = holdable;
        currentFloatingHoldable.Hold();

        //set up this starting rotation, but keep the baseHeldObjectTransform looking at the viewer
        controlsRotationGO.transform.localRotation = currentFloatingHoldable.transform.rotation;
        heldObjectTiltEulerAngles = new Vector3(0, 0, 0);
        zSpin = 0; 
        if (currentFloatingHoldable.ActiveFace == FaceEnum.Rear)
        {
            zSpin = 180;
        }

        KTInputManager.Instance.ResetRotation();

        
    }

    /// <summary>
    /// Does nothing when nothing is held; otherwise releases the holdable and returns the camera to
    /// default.
    /// </summary>
    public void LetGo()
    {
        if (currentFloatingHoldable != null)
        {
            currentFloatingHoldable.LetGo();
            currentFloatingHoldable = null;
            SceneManager.Instance.PlayerController.MoveCameraToDefault();
        }
    }

    public Selectable GetCurrentParent()
    {
        return CurrentParent;
    }

    public Selectable GetCurrentSelectable()
    {
        if (CurrentParent == null)
        {
            return null;
        }

        return CurrentParent.GetCurrentChild();
    }

    public void HandleDirectionChange(BombGame.Direction direction, bool playSound = true)
    {
        // With no parent yet, navigation starts from the root selectable.
        if (CurrentParent == null)
        {
            CurrentParent = KTInputManager.Instance.RootSelectable;
        }

        if (CurrentParent != null)
        {
            // The current selectable gets the first chance to consume the direction; only
            // otherwise, and only when unlocked, does the selection move to its neighbour.
            bool handledByCurrent = GetCurrentSelectable().HandleDirection(direction);
            if (!handledByCurrent && lockedSelectable == null)
            {
                Selectable nextSelectable = GetCurrentSelectable().GetSelectable(direction);
                if (nextSelectable != null)
                {
                    Select(nextSelectable, playSound);
                }
            }
        }
    }

    public FaceEnum GetActiveFace()
    {
        if (currentFloatingHoldable != null)
        {
            return currentFloatingHoldable.ActiveFace;
        }

        return FaceEnum.Front;
    }

    public void HandleFaceSelection()
    {
        if (currentFloatingHoldable != null && currentFloatingHoldable.Faces.Length > 1)
        {
            // The spin is wrapped once into range, e.g. 370 becomes 10 and -30 becomes 330.
            float modifiedSpin = zSpin;

            if (modifiedSpin > 360)
            {
                modifiedSpin -= 360;
            }

            if (modifiedSpin < 0)
            {
                modifiedSpin += 360;
            }

            // With fuzz 10: below 80 or above 280 means front, between 100 and 260 means rear, and
            // 80-100 or 260-280 keep the current face. For example, 10 selects front, 185 selects
            // rear and 95 changes nothing.
            if (modifiedSpin > 270 + FaceSelectionAngleFuzz || modifiedSpin < 90 - FaceSelectionAngleFuzz)
            {
                if (currentFloatingHoldable.ActiveFace != FaceEnum.Front)
                {
                    SetActiveFace(FaceEnum.Front);
                }
            }
            else if (modifiedSpin < 270 - FaceSelectionAngleFuzz && modifiedSpin > 90 + FaceSelectionAngleFuzz)
            {
                if (currentFloatingHoldable.ActiveFace != FaceEnum.Rear)
                {
                    SetActiveFace(FaceEnum.Rear);
                }
            }
        }
    }

    /// <summary>
    /// For multi-face holdables it selects the face's selectable and drills through it if it is
    /// pass-through. ActiveFace is assigned only after that, so the HandleInteract call still sees
    /// the previous face.
    /// </summary>
    protected void SetActiveFace(FaceEnum face)
    {
        logger.DebugFormat("SetActiveFace({0})", face);
        if (currentFloatingHoldable != null)
        {
            if (currentFloatingHoldable.Faces.Length > 1)
            {
                Selectable currentFaceSelectable = currentFloatingHoldable.GetFaceSelectable(face);
                Select(currentFaceSelectable, false);

                if (currentFaceSelectable.IsPassThrough)
                {
                    HandleInteract();
                }
            }

            currentFloatingHoldable.ActiveFace = face;
            // Defocus runs without rotating the base object or the controls, so flipping faces does
            // not turn the held object back.
            currentFloatingHoldable.Defocus(rotateBaseObject: false, rotateControls: false);
        }

        
    }

    /// <summary>
    /// Cancels any tween on the controls object and records its world rotation as the start. It
    /// then tweens 0 to 1 over tweenTime with ease-in-out, setting the world rotation each step.
    /// Completion resets the tilt, spin and input rotation.
    /// </summary>
    public void RotateControlsToFocus(Quaternion targetRotation, float tweenTime)
    {
        isRotatingToFocus = true;

        LeanTween.cancel(controlsRotationGO);

        controlsGORotationSlerpStartRotation = controlsRotationGO.transform.rotation;
        controlsGORotationSlerpEndRotation = targetRotation;
        LeanTween.value(controlsRotationGO.gameObject, 
            UpdateControlsRotation, 
            0,
            1,
            tweenTime)
                .setEase(LeanTweenType.easeInOutSine)
                .setOnComplete(OnRotateControlsToFocusComplete);

    }

    protected void UpdateControlsRotation(float val)
    {
        controlsRotationGO.transform.rotation = Quaternion.Slerp(controlsGORotationSlerpStartRotation, controlsGORotationSlerpEndRotation, val);
    }

    /// <summary>
    /// Resetting the spin to match the active face keeps HandleFaceSelection from flipping faces
    /// right after focusing.
    /// </summary>
    protected void OnRotateControlsToFocusComplete()
    {
        heldObjectTiltEulerAngles = Vector3.zero;
        isRotatingToFocus = false;

       zSpin = 0;
        if (currentFloatingHoldable != null && currentFloatingHoldable.ActiveFace == FaceEnum.Rear)
        {
            zSpin = 180;
        }

        KTInputManager.Instance.ResetRotation();
    }

    public bool IsRotatingToFocus()
    {
        return isRotatingToFocus;
    }

    /// <summary>
    /// Local rotation relative to the inspect transform; GetControlWorldRotation gives the combined
    /// world rotation.
    /// </summary>
    public Quaternion GetControlRotation()
    {
        return controlsRotationGO.transform.localRotation;
    }

    public Quaternion GetControlWorldRotation()
    {
        return controlsRotationGO.transform.rotation;
    }

    public Vector3 GetHeldObjectTiltEulerAngles()
    {
        return heldObjectTiltEulerAngles;
    }

    public void SetHeldObjectTiltEulerAngles(Vector3 value)
    {
        // Assigning an equal value neither stores it nor raises the event.
        if(heldObjectTiltEulerAngles != value)
        {
            heldObjectTiltEulerAngles = value;

            if(OnHeldObjectTiltChangedExternally != null)
            {
				OnHeldObjectTiltChangedExternally(heldObjectTiltEulerAngles);
            }
        }
    }

    public float GetZSpin()
    {
        return zSpin;
    }

    public void SetZSpin(float val)
    {
        zSpin = val;
    }

    public void SetControlsRotation(Quaternion val)
    {
        controlsRotationGO.transform.localRotation = val;
    }

    public FloatingHoldable GetCurrentFloatingHoldable()
    {
        return currentFloatingHoldable;
    }

    /// <summary>
    /// Snaps to the start rotation at once, cancels any earlier tween, then slerps to the target
    /// with ease-in-out. Unlike the controls tween it sets no flag and has no completion callback.
    /// </summary>
    public void RotateBaseObject(Quaternion startingRotation, Quaternion targetRotation, float tweenTime)
    {
        baseHeldObjectTransform.rotation = startingRotation;
        
        LeanTween.cancel(baseHeldObjectTransform.gameObject);

        baseHeldObjectSlerpStartRotation = startingRotation;
        baseHeldObjectSlerpEndRotation = targetRotation;
        LeanTween.value(baseHeldObjectTransform.gameObject, 
            UpdateRotationSlerp, 
            0,
            1,
            tweenTime)
                .setEase(LeanTweenType.easeInOutSine);
    }

    protected void UpdateRotationSlerp(float val)
    {
        baseHeldObjectTransform.transform.rotation = Quaternion.Slerp(baseHeldObjectSlerpStartRotation, baseHeldObjectSlerpEndRotation, val);
    }

    public Transform GetBaseHeldObjectTransform()
    {
        return baseHeldObjectTransform;
    }

    public void SetBaseHeldObjectTransformRotation(Quaternion rotation)
    {
        baseHeldObjectTransform.rotation = rotation;
    }

	public void ConfigureSelectableAreas(Selectable newSelectable)
	{
	    // Outside motion control mode, if the new selectable's grandparent differs from the
	    // current parent's parent, the current parent is told it is drilling away toward the new
	    // parent.
	    if (newSelectable != null && CurrentParent != null && newSelectable.Parent != null && newSelectable.Parent.Parent != CurrentParent.Parent && !KTInputManager.Instance.IsMotionControlMode())
        {
	        CurrentParent.OnDrillAway(newSelectable.Parent);
        }

	    // The new selectable's parent, or the selectable itself when it has none, is told it is
	    // being drilled to.
	    if (newSelectable != null)
        {
            if (newSelectable.Parent != null)
            {
                newSelectable.Parent.OnDrillTo();
            }
            else
            {
                newSelectable.OnDrillTo();
            }
        }

    }

    /// <summary>
    /// Removes the highlight and clears the parent, which also stops the hint; it does not let go
    /// of a held object or clear the lock.
    /// </summary>
    public void ClearSelection(){
        if( CurrentParent != null ){
            Selectable currentChild = CurrentParent.GetCurrentChild();
            if (currentChild != null)
            {
                currentChild.SetHighlight(false);
            }
        }
        CurrentParent = null;
        startedOnBackFace = false;
	}

	/// <summary>
	/// Sets the held object without Hold's camera move, rotation setup or letting go of a previous
	/// holdable.
	/// </summary>
	public void TutorialSetHoldable(FloatingHoldable holdable)
	{
		currentFloatingHoldable = holdable;
	}

	public bool StartedOnBackFace()
	{
		return startedOnBackFace;
	}

	/// <summary>
	/// Forwarded to the root selectable; nothing happens when there is none.
	/// </summary>
	public void EnableMotionControls()
    {
        logger.Debug("Enable motion controls");
        if (KTInputManager.Instance.RootSelectable != null)
        {
            KTInputManager.Instance.RootSelectable.ActivateMotionControls();
        }

    }

	public void DisableMotionControls()
    {
        logger.Debug("Disable motion controls");
		if (KTInputManager.Instance.RootSelectable != null)
		{
			KTInputManager.Instance.RootSelectable.DeactivateMotionControls();
		}
	}
}
