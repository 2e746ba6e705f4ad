/*
 * Turns gamepad input into bomb handling. Start builds a DefuserActions set with default bindings
 * and attaches it to the current device. Update runs every frame, but handles input only while
 * KTInputManager reports this as the active controller. In that case it first deals with switching
 * to another gamepad, then drives camera glance, inspect rotation, held-object tilt and spin
 * through SelectableManager, selection moves, and select/deselect presses. Otherwise a select
 * press on any gamepad claims control for the gamepad. isButtonHeld, set by Select and cleared by
 * release or Deselect, limits how far the held object may spin.
 */
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using InControl;
using log4net;
using UnityEngine;

public class GamepadControls : AbstractControls
{
    /// <summary>
    /// The rotate speed from stick movement.
    /// </summary>
    public float RotateSpeed = 9f;

    /// <summary>
    /// Controls how quickly the bomb tilts from stick movement.
    /// </summary>
    public float TiltSpeed = 12f;

    /// <summary>
    /// The maximum number of degrees the bomb tilts from stick movement.
    /// </summary>
    public float TiltLimitDegrees = 95f;
    
    /// <summary>
    /// How quickly the bomb returns to its center tilt when letting go
    /// of the stick.
    /// </summary>
    public float SnapBackTiltSpeed = 6f;

    /// <summary>
    /// Lerp rate per second passed to CameraGlance.CalculateAxis for both glance axes.
    /// </summary>
    public float BaseViewRotateSpeed = 5f;
    /// <summary>
    /// Seconds over which a released inspect rotation eases back to identity.
    /// </summary>
    protected float inspectSnapTimerDuration = 1f;

    /// <summary>
    /// Set at the end of Start, once actions exist and have their bindings; exposed as Initialized.
    /// </summary>
    protected bool initialized;
    /// <summary>
    /// Set when a press switches devices; makes the following active Update return early.
    /// </summary>
    protected bool firstFrameOfNewGamepad;
    protected bool isButtonHeld;
    protected bool inspecting;
    protected float inspectSnapTimer;
    protected Quaternion startInspectRotation = Quaternion.identity;
    /// <summary>
    /// Smoothed glance axes, each kept within -1..1 by CameraGlance and passed to RotateCamera.
    /// </summary>
    protected float horizontalViewRotValue;
    protected float verticalViewRotValue;

    protected InteractiveObject currentMouseInteractiveObject;

    protected BombGame.Direction currentDirection;
    protected SelectableManager selectableManager;
    protected KTInputManager inputManager;
    protected DefuserActions actions;
    protected static ILog logger = LogManager.GetLogger("Input");

    /// <summary>
    /// Seconds since any button on the current device was last held. A press-to-switch from another
    /// gamepad needs more than MIN_TIME_BETWEEN_DEVICE_SWITCH of it.
    /// </summary>
    protected float timeSinceLastButtonPress;
    protected const float MIN_TIME_BETWEEN_DEVICE_SWITCH = 0.5f;

    public bool Initialized { get { return initialized; } }

    void Start()
    {
        currentDirection = BombGame.Direction.None;
        isButtonHeld = false;
        selectableManager = KTInputManager.Instance.SelectableManager;
        inputManager = KTInputManager.Instance;

        // From the Basic Usage guide...
        // Instantiate the bindings class.
        actions = new DefuserActions();
        // Define the default bindings.

        actions.ChangeSelectionLeft.AddDefaultBinding(InputControlType.DPadLeft);
        actions.ChangeSelectionLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

        actions.ChangeSelectionUp.AddDefaultBinding(InputControlType.DPadUp);
        actions.ChangeSelectionUp.AddDefaultBinding(InputControlType.LeftStickUp);
            
        actions.ChangeSelectionRight.AddDefaultBinding(InputControlType.DPadRight);
        actions.ChangeSelectionRight.AddDefaultBinding(InputControlType.LeftStickRight);
            
        actions.ChangeSelectionDown.AddDefaultBinding(InputControlType.DPadDown);
        actions.ChangeSelectionDown.AddDefaultBinding(InputControlType.LeftStickDown);
            
        actions.RotateLeft.AddDefaultBinding(InputControlType.RightStickLeft);
        actions.RotateUp.AddDefaultBinding(InputControlType.RightStickUp);
        actions.RotateRight.AddDefaultBinding(InputControlType.RightStickRight);
        actions.RotateDown.AddDefaultBinding(InputControlType.RightStickDown);
            
        // With SwapControllerButtons, Action2 selects and Action1 deselects. Update applies the
        // same swap when it checks presses on other devices.
        var selectButton = AbstractPlatformUtil.Instance.SwapControllerButtons() ? InputControlType.Action2 : InputControlType.Action1;
        var deselectButton = AbstractPlatformUtil.Instance.SwapControllerButtons() ? InputControlType.Action1 : InputControlType.Action2;
        
        actions.Select.AddDefaultBinding(selectButton);
        actions.Deselect.AddDefaultBinding(deselectButton);
        actions.Menu.AddDefaultBinding(InputControlType.Start);
        actions.Menu.AddDefaultBinding(InputControlType.Options);
        actions.Menu.AddDefaultBinding(InputControlType.Plus);
        actions.Menu.AddDefaultBinding(InputControlType.Menu);

        // Triggers and bumpers go either to InspectToggle or to LookAroundToggle, never both.
        // Where inspect rotation is supported, LookAroundToggle has no binding and never reads as
        // pressed.
        if (AbstractPlatformUtil.Instance.IsInspectRotationSupported())
        {
            actions.InspectToggle.AddDefaultBinding(InputControlType.LeftTrigger);
            actions.InspectToggle.AddDefaultBinding(InputControlType.RightTrigger);
            actions.InspectToggle.AddDefaultBinding(InputControlType.LeftBumper);
            actions.InspectToggle.AddDefaultBinding(InputControlType.RightBumper);
        }
        else
        {
            actions.LookAroundToggle.AddDefaultBinding(InputControlType.LeftTrigger);
            actions.LookAroundToggle.AddDefaultBinding(InputControlType.RightTrigger);
            actions.LookAroundToggle.AddDefaultBinding(InputControlType.LeftBumper);
            actions.LookAroundToggle.AddDefaultBinding(InputControlType.RightBumper);
        }

        // With no usable current device, actions.Device stays unassigned here, and SetDevice can
        // attach one later.
        if (KTInputManager.CurrentDevice != null && KTInputManager.CurrentDevice != InputDevice.Null)
        {
            SetDevice(KTInputManager.CurrentDevice);
        }

        initialized = true;
    }

    public void SetDevice(InputDevice device)
    {
        actions.Device = device;
    }

    public void ClearInputState()
    {
        actions.ClearInputState();
    }

    void Update()
	{
        //Always update vibration
        KTInputManager.Instance.UpdateVibrate();

        // When this is not the active controller, only the else branch runs, and it only watches
        // for a press that claims control.
        if (inputManager.IsActiveController(this))
        {
            // Outside VR, InControl's active device differing from KTInputManager's current device
            // means input came from another gamepad.
            if (!AbstractPlatformUtil.Instance.IsVRMode() && InputManager.ActiveDevice != KTInputManager.CurrentDevice)
            {
                // Immediate switching waits until the current device is fully idle: both sticks
                // centered, and no button, d-pad, stick click, bumper, trigger or system button
                // pressed this frame or held. Until then the current device keeps control.
                if (AbstractPlatformUtil.Instance.ImmediateControlsSwitch())
                {
                    var device = KTInputManager.CurrentDevice;
                    if (device.LeftStick.Value == Vector2.zero && 
                        device.RightStick.Value == Vector2.zero &&
                        !device.AnyButtonWasPressed && !device.AnyButtonIsPressed &&
                        !device.DPad.WasPressed && !device.DPad.IsPressed &&
                        !device.LeftStickButton.WasPressed && !device.LeftStickButton.IsPressed &&
                        !device.RightStickButton.WasPressed && !device.RightStickButton.IsPressed &&
                        !device.LeftBumper.WasPressed && !device.LeftBumper.IsPressed &&
                        !device.RightBumper.WasPressed && !device.RightBumper.IsPressed &&
                        !device.LeftTrigger.WasPressed && !device.LeftTrigger.IsPressed &&
                        !device.RightTrigger.WasPressed && !device.RightTrigger.IsPressed &&
                        !device.GetControl(InputControlType.Plus).WasPressed && !device.GetControl(InputControlType.Plus).IsPressed &&
                        !device.GetControl(InputControlType.Minus).WasPressed && !device.GetControl(InputControlType.Minus).IsPressed &&
                        !device.GetControl(InputControlType.Options).WasPressed && !device.GetControl(InputControlType.Options).IsPressed &&
                        !device.GetControl(InputControlType.Share).WasPressed && !device.GetControl(InputControlType.Share).IsPressed &&
                        !device.GetControl(InputControlType.Menu).WasPressed && !device.GetControl(InputControlType.Menu).IsPressed &&
                        !device.GetControl(InputControlType.View).WasPressed && !device.GetControl(InputControlType.View).IsPressed)
                    {
                        logger.Debug("Current device changed by InControl through immediate device changing!");
                        KTInputManager.Instance.SetCurrentDevice(InputManager.ActiveDevice);
                        timeSinceLastButtonPress = 0f;
                    }
                }
                else
                {
                    // Press-to-switch: the select button (Action2 when swapped) on the other
                    // device takes over only after the current device has had no button held for
                    // over 0.5 s.
                    InControl.InputControl action1 = AbstractPlatformUtil.Instance.SwapControllerButtons() ? InputManager.ActiveDevice.Action2 : InputManager.ActiveDevice.Action1;
                    if (timeSinceLastButtonPress > MIN_TIME_BETWEEN_DEVICE_SWITCH && action1.WasPressed)
                    {
                        logger.Debug("Current device changed by Action1 press on a device that is not the current device!");
                        KTInputManager.Instance.SetCurrentDevice(InputManager.ActiveDevice);
                        timeSinceLastButtonPress = 0f;

                        //Setting this flag basically means that we ignore the input for this frame (the frame where the player presses A
                        //on the newly active controller), allowing the selected face to be switched and THEN allowing them to move the bomb
                        //around in 3D space on the next frame
                        firstFrameOfNewGamepad = true;
                        return;
                    }
                }
            }

            // A switch sets this flag, so the next active Update returns here too. Neither the
            // switching frame nor the one after it handles sticks or buttons.
            if (firstFrameOfNewGamepad)
            {
                firstFrameOfNewGamepad = false;
                return;
            }

            bool onlyRecenter = false;

            // onlyRecenter is true while LookAroundToggle is held, and HandleViewRotation receives
            // its negation. Holding the toggle lets the right stick steer the glance; releasing it
            // eases the view back to center.
            if (SceneManager.Instance != null && SceneManager.Instance.PlayerController.CameraRig.SupportsCameraGlance())
            {
                onlyRecenter = actions.LookAroundToggle.IsPressed;
                HandleViewRotation(!onlyRecenter);
            }

            HandleInspectRotation();

            //NOTE: right stick is unusable when looking around.
            float horizontalStick, verticalStick;
            horizontalStick = actions.Rotate.X;
            verticalStick = actions.Rotate.Y;

            //If a keypad is rotating to focus, completely ignore all other inputs
            if (!selectableManager.IsRotatingToFocus())
            {
                // While look-around is held the bomb gets zero stick, so its tilt eases back
                // toward level and its spin stops.
                float realHorizontalStick = onlyRecenter ? 0f : horizontalStick;
                float realVerticalStick = onlyRecenter ? 0f : verticalStick;
                HandleFreeHorizontalSnapVerticalRotation(realHorizontalStick, realVerticalStick);
            }

            // Face selection runs every frame, even while rotating to focus.
            selectableManager.HandleFaceSelection();

            // GetDirection takes the vertical (Y) axis first, while HandleAnalog takes the
            // horizontal (X) axis first.
            float changeSelectionVertical = actions.ChangeSelection.Y;
            float changeSelectionHorizontal = actions.ChangeSelection.X;
            // A direction moves the selection only on the frame it first appears. Holding it does
            // nothing more until input returns to None or turns to another direction.
            BombGame.Direction newDirection = InputUtil.GetDirection(changeSelectionVertical, changeSelectionHorizontal);
            if (newDirection != currentDirection && newDirection != BombGame.Direction.None)
            {
                selectableManager.HandleDirectionChange(newDirection);
                logger.DebugFormat("Selecting based on direction input (dir: {0}, curDir: {1})", newDirection, currentDirection);
            }

            if (inputManager.GetCurrentSelectable() != null)
            {
                // The current selectable also receives the raw selection axes every frame, X
                // first.
                inputManager.GetCurrentSelectable().HandleAnalog(changeSelectionHorizontal, changeSelectionVertical);
            }

            currentDirection = newDirection;

            // If press and release fall in the same frame, interaction starts and then ends in
            // that order.
            if (actions.Select.WasPressed)
            {
                isButtonHeld = true;
                selectableManager.HandleInteract();
            }

            if (actions.Select.WasReleased)
            {
                isButtonHeld = false;

                if (inputManager.GetCurrentSelectable() != null)
                {
                    inputManager.GetCurrentSelectable().OnInteractEnded();
                }
            }

            // Deselect also clears isButtonHeld, which lifts the spin limits.
            if (actions.Deselect.WasPressed)
            {
                isButtonHeld = false;
                selectableManager.HandleCancel();
            }

            //Keep track of the last time any button was pressed, so we're not accidentally switching between devices
            //Use the original device here instead of InputManager.ActiveDevice because InControl takes a bit longer
            //to update InputManager.ActiveDevice than we would like
            if (KTInputManager.CurrentDevice.AnyButton.IsPressed)
            {
                // Any held button keeps resetting the counter, so it grows only while the current
                // device is untouched.
                timeSinceLastButtonPress = 0f;
            }
            else
            {
                timeSinceLastButtonPress += Time.deltaTime;
            }
        }
        else
        {
            // Inactive controller: the select button on InControl's active device claims control.
            // On platforms that allow it, the other action button is accepted too.
            InControl.InputControl action1 = AbstractPlatformUtil.Instance.SwapControllerButtons() ? InputManager.ActiveDevice.Action2 : InputManager.ActiveDevice.Action1;
            bool wasActivated = action1.WasPressed;

            InControl.InputControl action2 = AbstractPlatformUtil.Instance.SwapControllerButtons() ? InputManager.ActiveDevice.Action1 : InputManager.ActiveDevice.Action2;

            //this case is special to PS4 on iOS, as both buttons are A, although considered "Action_1" and "Action_2" 
            wasActivated |= AbstractPlatformUtil.Instance.AllowGamepadAction2ButtonForControlsSwitch() && action2.WasPressed;

            //Allow switching to this controller if a non-VR platform and someone presses A on it
            if (wasActivated)
            {
                // The control type becomes Gamepad before the pressing device is made current.
                KTInputManager.Instance.SetControlType(ControlType.Gamepad, false);
                KTInputManager.Instance.SetCurrentDevice(InputManager.ActiveDevice);
            }
        }
    }

    /// <summary>
    /// Pressing InspectToggle records an offset between the object's local rotation and the
    /// controller's inspect rotation. While the button is held, the object follows the controller
    /// relative to that offset. After release it eases back to identity.
    /// </summary>
    private void HandleInspectRotation()
    {
        if (SceneManager.Instance != null)
        {
            PlayerController controller = SceneManager.Instance.PlayerController;
            Transform controlsInspectTransform = selectableManager.ControlsInspectTransform;

            //If the player just pressed the inspect button, store the current
            //inspect rotation position
            if (actions.InspectToggle.WasPressed)
            {
                inspecting = true;
                Quaternion currentRot = controller.ResetInspectRotation();

                // With A the local rotation and C the reset rotation, start = A⁻¹·C. If
                // InspectRotation still equals C on the first held frame, C·(A⁻¹·C)⁻¹ = C·C⁻¹·A =
                // A, so the object does not jump.
                startInspectRotation = Quaternion.Inverse(controlsInspectTransform.localRotation) * currentRot;
                inspectSnapTimer = 0f;
            }

            if (actions.InspectToggle.IsPressed && inspecting)
            {
                // Until the controller reports ready, the object keeps its last rotation.
                if (controller.IsInspectRotationReady)
                {
                    Quaternion rotationDifference = controller.InspectRotation * Quaternion.Inverse(startInspectRotation);

                    controlsInspectTransform.localRotation = rotationDifference;
                }
            }
            else
            {
                inspecting = false;

                //Do an eased reset of the rotation
                if (inspectSnapTimer < inspectSnapTimerDuration)
                {
                    // The lerp fraction grows with the timer and reaches 1 after about a second,
                    // landing exactly on identity. After that the rotation is left alone until the
                    // next press. Because the timer starts at 0, this easing also runs for the
                    // first second the method is called.
                    inspectSnapTimer += Time.deltaTime;
                    controlsInspectTransform.localRotation = Quaternion.Lerp(controlsInspectTransform.localRotation, Quaternion.identity, inspectSnapTimer / inspectSnapTimerDuration);
                }
            }
        }
    }

    /// <summary>
    /// Tilt (Euler X) eases toward a target that follows the stick. Spin (Z) changes directly with
    /// the stick and is written back to SelectableManager.
    /// </summary>
    void HandleFreeHorizontalSnapVerticalRotation(float rightStickHorizontal, float rightStickVertical)
    {
        float verticalMultiplier = 1f;
        if (Assets.Scripts.Settings.PlayerSettingsManager.Instance != null && Assets.Scripts.Settings.PlayerSettingsManager.Instance.Initialized)
        {
            verticalMultiplier = Assets.Scripts.Settings.PlayerSettingsManager.Instance.PlayerSettings.InvertTiltControls ? -1 : 1;
        }

        // Full stick targets ±TiltLimitDegrees, e.g. stick 0.5 gives 47.5 degrees. The sign flips
        // with InvertTiltControls and again on the back face.
        float tilt = rightStickVertical * TiltLimitDegrees * verticalMultiplier;

        //Flip the tilt for the back face
        float targetHoldableTilt = tilt * (selectableManager.StartedOnBackFace() ? -1 : 1);

        //Lerp the holdable object's tilt

        Vector3 eulerAngle = selectableManager.GetHeldObjectTiltEulerAngles();
        // Each frame moves TiltSpeed × deltaTime of the remaining gap, e.g. 12 × 0.016 ≈ 0.19. A
        // centered stick therefore eases the tilt back toward 0.
        eulerAngle.x = Mathf.Lerp(eulerAngle.x, targetHoldableTilt, TiltSpeed * Time.deltaTime);

        #region Horizontal Rotation
        // At deltaTime 1/60 with full stick this is 9 degrees per frame, so 540 per second at any
        // frame rate.
        float xSpinChange = rightStickHorizontal * RotateSpeed * Time.deltaTime * 60.0f; //60fps = 16.666ms per frame
        float currentZSpin = selectableManager.GetZSpin();
        float originalZSpin = currentZSpin;
        currentZSpin -= xSpinChange;

        // One wrap suffices while a frame's change stays under 360, e.g. 5 − 9 = −4 becomes 356.
        if (currentZSpin > 360.0f)
            currentZSpin -= 360.0f;
        else if (currentZSpin < 0.0f)
            currentZSpin += 360.0f;

        // While Select is held, spin stays within the active face's range. On Front, 285 clamps to
        // 290 and 80 clamps to 70, while 100 through 270 pass unchanged. Any other face is held to
        // 110..250.
        if (isButtonHeld)
        {
            //From 290 to (beyond) 360, the face is front. If from 0 to 70 it's also front. From 70-290 is back face.
            if (selectableManager.GetActiveFace() == FaceEnum.Front)
            {
                if (currentZSpin > 270.0f)
                {
                    currentZSpin = Mathf.Clamp(currentZSpin, 290.0f, 360f);

                }
                else if (currentZSpin < 100.0f)
                {
                    currentZSpin = Mathf.Clamp(currentZSpin, 0f, 70f);

                }
            }
            else
            {
                //min 110, max 250
                currentZSpin = Mathf.Clamp(currentZSpin, 110.0f, 250.0f);
            }
        }

        selectableManager.SetZSpin(currentZSpin);
        #endregion

        // After the tilt clamp, Euler Z gets the same spin change that was stored, including any
        // clamping, because (original − clamped) is subtracted.
        eulerAngle.x = Mathf.Clamp(eulerAngle.x, -TiltLimitDegrees, TiltLimitDegrees);
        //this is necessary for proper X rotation after Z rotation is applied
        //subtracting the change means we go back to where we should be
        eulerAngle.z -= (originalZSpin - currentZSpin);

        selectableManager.SetHeldObjectTiltEulerAngles(eulerAngle);
        Quaternion horizontalRotation = Quaternion.Euler(eulerAngle);
        // The tilt and spin angles are applied in the frame of the base held-object transform's
        // rotation.
        selectableManager.SetControlsRotation(selectableManager.GetBaseHeldObjectTransform().rotation * horizontalRotation);
    }

    /// <summary>
    /// When onlyRecenter is true both targets are zero, so the glance eases back to center. When
    /// false the right stick sets them, with Y negated.
    /// </summary>
    protected void HandleViewRotation(bool onlyRecenter)
    {
        if (SceneManager.Instance != null)
        {
            float horizontalAxis = onlyRecenter ? 0f : actions.Rotate.X;
            float verticalAxis = onlyRecenter ? 0f : actions.Rotate.Y * -1;

            horizontalViewRotValue = CameraGlance.CalculateAxis(horizontalViewRotValue, horizontalAxis, BaseViewRotateSpeed);
            verticalViewRotValue = CameraGlance.CalculateAxis(verticalViewRotValue, verticalAxis, BaseViewRotateSpeed);

            SceneManager.Instance.PlayerController.RotateCamera(horizontalViewRotValue, verticalViewRotValue);
        }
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

    public override bool MenuActionPressed()
    {
        // True only on the frame the menu button goes down.
        return actions.Menu.WasPressed;
    }

    /// <summary>
    /// The punch amplitude is 5 scaled by the modifier, e.g. 0.5 gives 2.5, and the vibration
    /// intensity uses the same 5 × modifier. Vibration happens even when no floating holdable is
    /// held.
    /// </summary>
    public void AddInteractionPunch(Vector3 pointOfContact, AbstractHapticUtil.HapticType hapticType, float punchAmplitudeModifier = 1.0f, float punchDuration = 0.75f, float punchOscillationPeriod = 0.3f)
    {
        if (selectableManager.GetCurrentFloatingHoldable() != null)
        {
            float defaultAmplitude = 5.0f;
            float modifiedAmplitude = defaultAmplitude * punchAmplitudeModifier;
            selectableManager.GetCurrentFloatingHoldable().AddInteractionPunch(pointOfContact, modifiedAmplitude, punchDuration, punchOscillationPeriod);
        }

        KTInputManager.Instance.Vibrate(hapticType, punchAmplitudeModifier * 5f);
    }
}
