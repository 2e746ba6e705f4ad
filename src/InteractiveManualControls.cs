/*
 * Routes gamepad and keyboard input to the interactive manual, keeping one
 * InteractiveManualActions set per input device. ReplaceWithNewDevices syncs that per-device map
 * with the current device list, and a default Null-device entry keeps the map from ever being
 * empty. Each frame, Update walks every device's actions and turns them into selection moves
 * through SelectableManager. It also turns them into paging, zoom, pan, help or exit calls on
 * InteractiveManual, depending on the current view. After the first device is ever added, input is
 * ignored for two end-of-frame waits.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using BombGame;
using InControl;
using log4net;
using UnityEngine;

public class InteractiveManualControls : MonoBehaviour
{
	public SelectableManager SelectableManager;
	public InteractiveManual InteractiveManual;


    /// <summary>
    /// Holds one action set per device; an InputDevice.Null entry is re-added whenever the map
    /// would become empty.
    /// </summary>
    protected Dictionary<InputDevice, DeviceActionsAndData> devices;
    protected bool firstDeviceAssigned = false;
    // workaround for very strange unity exception with InControl:
    // https://forum.unity.com/threads/nullreferenceexception-unitymonobehaviour-destroyobject-destroy-object.544490/
    protected bool waitAfterFirstDevice = false;

    /// <summary>
    /// currentDirection keeps last frame's direction, so a held stick moves the selection only
    /// once.
    /// </summary>
    protected class DeviceActionsAndData
    {
        public InteractiveManualActions actions;
        public Direction currentDirection;
    }

    /// <summary>
    /// Holds the most recently built action set and is overwritten by each CreateActionsAndData
    /// call; ReplaceWithNewDevices clears its input state.
    /// </summary>
    private InteractiveManualActions actions;

    public float ZoomScaleFactor = 2.0f;
    public float ZoomThreshold = 0.2f;
    /// <summary>
    /// Sets the pan speed multiplier; half of it is also the per-frame clamp on each pan axis,
    /// which is ±0.75 with the default 1.5.
    /// </summary>
    public float PanScaleFactor = 1.5f;

    protected static ILog logger = LogManager.GetLogger("Input");

    private void Awake()
    {
        this.devices = new Dictionary<InputDevice, DeviceActionsAndData>();
        // Starts with the Null-device entry so Update has an action set before any device is
        // assigned.
        this.devices.Add(InputDevice.Null, this.CreateActionsAndData(InputDevice.Null));
    }

    /// <summary>
    /// Builds a fresh action set with every default binding and attaches it to the given device.
    /// The left stick is bound to both selection and pan, so in the large page view one stick push
    /// can move the selection and pan in the same frame.
    /// </summary>
    protected DeviceActionsAndData CreateActionsAndData(InputDevice device)
    {
        this.actions = new InteractiveManualActions();
		this.actions.ChangeSelectionLeft.AddDefaultBinding(InputControlType.DPadLeft);
		this.actions.ChangeSelectionLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

		this.actions.ChangeSelectionUp.AddDefaultBinding(InputControlType.DPadUp);
		this.actions.ChangeSelectionUp.AddDefaultBinding(InputControlType.LeftStickUp);

		this.actions.ChangeSelectionRight.AddDefaultBinding(InputControlType.DPadRight);
		this.actions.ChangeSelectionRight.AddDefaultBinding(InputControlType.LeftStickRight);

		this.actions.ChangeSelectionDown.AddDefaultBinding(InputControlType.DPadDown);
		this.actions.ChangeSelectionDown.AddDefaultBinding(InputControlType.LeftStickDown);

		this.actions.PreviousPage.AddDefaultBinding(InputControlType.LeftBumper);
		this.actions.NextPage.AddDefaultBinding(InputControlType.RightBumper); 
		
		// Select and Deselect trade face buttons on platforms that request swapped controller
		// buttons; both lines read the same setting, so the two stay opposite.
		InputControlType selectButton = AbstractPlatformUtil.Instance.SwapControllerButtons() ? InputControlType.Action2 : InputControlType.Action1;
		InputControlType cancelButton = AbstractPlatformUtil.Instance.SwapControllerButtons() ? InputControlType.Action1 : InputControlType.Action2;
		this.actions.Select.AddDefaultBinding(selectButton);
		this.actions.Deselect.AddDefaultBinding(cancelButton);

        this.actions.ZoomIn.AddDefaultBinding(InputControlType.RightTrigger);
        this.actions.ZoomOut.AddDefaultBinding(InputControlType.LeftTrigger);

        this.actions.PanLeft.AddDefaultBinding(InputControlType.RightStickLeft);
        this.actions.PanUp.AddDefaultBinding(InputControlType.RightStickUp);
        this.actions.PanRight.AddDefaultBinding(InputControlType.RightStickRight);
        this.actions.PanDown.AddDefaultBinding(InputControlType.RightStickDown);
        
        this.actions.PanLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
        this.actions.PanUp.AddDefaultBinding(InputControlType.LeftStickUp);
        this.actions.PanRight.AddDefaultBinding(InputControlType.LeftStickRight);
        this.actions.PanDown.AddDefaultBinding(InputControlType.LeftStickDown);



        // When horizontal panning is off, D-pad up and down also pan, on top of their selection
        // bindings.
        if(!InteractiveManualLargePageView.AllowHorizontalPanning)
        {
            this.actions.PanUp.AddDefaultBinding(InputControlType.DPadUp);
            this.actions.PanDown.AddDefaultBinding(InputControlType.DPadDown);
        }

		this.actions.ToggleSideBySideView.AddDefaultBinding(InputControlType.Action4);
        this.actions.ToggleHelp.AddDefaultBinding(InputControlType.Start);
        this.actions.ToggleHelp.AddDefaultBinding(InputControlType.Options);
		this.actions.ToggleHelp.AddDefaultBinding(InputControlType.Plus);
		this.actions.ToggleHelp.AddDefaultBinding(InputControlType.Menu);
		this.actions.ToggleHelp.AddDefaultBinding(InputControlType.View);

        // Keyboard bindings are added only where the platform supports a keyboard manual; like the
        // stick, the up and down arrows drive both selection and panning.
        if(AbstractPlatformUtil.Instance.IsKeyboardInteractiveManualSupported())
        {
            this.actions.ChangeSelectionLeft.AddDefaultBinding(Key.LeftArrow);
            this.actions.ChangeSelectionUp.AddDefaultBinding(Key.UpArrow);
            this.actions.ChangeSelectionRight.AddDefaultBinding(Key.RightArrow);
            this.actions.ChangeSelectionDown.AddDefaultBinding(Key.DownArrow);
            this.actions.Select.AddDefaultBinding(Key.Space);
            this.actions.Select.AddDefaultBinding(Key.Return);
            this.actions.Deselect.AddDefaultBinding(Key.Backspace);

            this.actions.ZoomIn.AddDefaultBinding(Key.Equals);
            this.actions.ZoomIn.AddDefaultBinding(Key.PadPlus);
            this.actions.ZoomOut.AddDefaultBinding(Key.Minus);
            this.actions.ZoomOut.AddDefaultBinding(Key.PadMinus);

            this.actions.PanUp.AddDefaultBinding(Key.UpArrow);
            this.actions.PanDown.AddDefaultBinding(Key.DownArrow);

            this.actions.ToggleSideBySideView.AddDefaultBinding(Key.T);
            this.actions.ToggleHelp.AddDefaultBinding(Key.F1);
        }

        this.actions.Device = device;

        return new DeviceActionsAndData() { actions = this.actions };
    }

    public void SetInteractiveManual(InteractiveManual manual)
    {
        this.InteractiveManual = manual;
    }

    /// <summary>
    /// Returns true only when the device had no entry yet; a duplicate is ignored and returns
    /// false.
    /// </summary>
    protected bool AddDevice(InputDevice device)
    {
        if (!this.devices.ContainsKey(device))
        {
            this.devices.Add(device, this.CreateActionsAndData(device));
            return true;
        }

        return false;
    }

    protected void RemoveDevice(InputDevice device)
    {
        if (this.devices.ContainsKey(device))
        {
            var deviceActions = this.devices[device].actions;
            deviceActions.Device = InputDevice.Null;
            deviceActions.Destroy();

            this.devices.Remove(device);
        }

        // Removing the last entry re-adds a fresh Null-device entry, so the map is never left
        // empty.
        if (this.devices.Count == 0)
        {
            this.devices.Add(InputDevice.Null, this.CreateActionsAndData(InputDevice.Null));
        }
    }

    public void ReplaceWithNewDevices(List<InputDevice> newDevices)
    {
        bool anyDeviceAdded = false;
        // Stale keys are collected first because the dictionary cannot change while its keys are
        // enumerated; the Null entry counts as stale unless newDevices contains it.
        List<InputDevice> toRemove = new List<InputDevice>();
        foreach (InputDevice device in this.devices.Keys)
        {
            if (!newDevices.Contains(device))
            {
                toRemove.Add(device);
            }
        }
        // Adding comes before removing, and the order matters. With only the Null entry and
        // newDevices = [G], G is added and then Null is removed, leaving {G}. Removing first would
        // empty the map, re-add Null, and keep it beside G.
        foreach (InputDevice device in newDevices)
        {
            bool added = this.AddDevice(device);
            if (added)
            {
                anyDeviceAdded = true;
            }
        }
        foreach (InputDevice device in toRemove)
        {
            this.RemoveDevice(device);
        }

        // The input pause applies only when the very first device is added; later additions start
        // the coroutine, but it finishes at once.
        if (anyDeviceAdded)
        {
            if (!this.firstDeviceAssigned)
            {
                this.waitAfterFirstDevice = true;
            }
            this.firstDeviceAssigned = true;
            StartCoroutine(this.WaitAfterDeviceChange());
        }

        this.RefreshHelpVisuals();
        // Clears buffered input on the most recently created action set, so it starts the next
        // frame without stale presses.
        this.actions.ClearInputState();
    }

    /// <summary>
    /// Copies the keys because RemoveDevice edits the map; the last removal re-adds a fresh Null
    /// entry, so the map ends holding only that entry.
    /// </summary>
    public void RemoveAllDevices()
    {
        var keys = new List<InputDevice>(this.devices.Keys);
        foreach (InputDevice device in keys)
        {
            this.RemoveDevice(device);
        }
    }

    /// <summary>
    /// While waitAfterFirstDevice is set, Update returns early; this coroutine clears the flag
    /// after two end-of-frame waits.
    /// </summary>
    protected IEnumerator WaitAfterDeviceChange()
    {
        if (this.waitAfterFirstDevice)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            this.waitAfterFirstDevice = false;
        }
    }

    /// <summary>
    /// Early exits run in order: the first-device pause, no manual, the help overlay open, the
    /// loading overlay visible, and no current selectable parent.
    /// </summary>
    private void Update()
    {
        if (this.waitAfterFirstDevice)
        {
            return;
        }

        if (this.InteractiveManual == null)
        {
            return;
        }

        // While the help overlay is open, only ToggleHelp or Deselect act, and each toggles the
        // overlay; no other input reaches the views.
        if(this.InteractiveManual.IsHelpOverlayEnabled())
        {
            foreach (var keyValPair in this.devices)
            {
                var deviceActions = keyValPair.Value.actions;

                if(deviceActions.ToggleHelp.WasPressed || deviceActions.Deselect.WasPressed)
                {
                    this.InteractiveManual.ToggleHelpOverlay();
                }
            }

            return;
        }

        if(LoadingOverlay.Instance.IsVisible)
        {
            return;
        }

        if(this.SelectableManager.GetCurrentParent() == null)
        {
            return;
        }

        bool exitManual = false;

        foreach (var keyValPair in this.devices)
        {
            var deviceActions = keyValPair.Value.actions;

            // Moves are edge-triggered: one fires only when the direction changes to a value other
            // than None. Holding Up across frames gives one move, while Up, None, Up gives two.
            float selectionVertical = deviceActions.ChangeSelection.Y;
            float selectionHorizontal = deviceActions.ChangeSelection.X;

            Direction direction = InputUtil.GetDirection(selectionVertical, selectionHorizontal);
            if (direction != keyValPair.Value.currentDirection
                && direction != Direction.None)
            {
                this.SelectableManager.HandleDirectionChange(direction, false);
                logger.DebugFormat("Selecting based on direction input (dir: {0}, curDir: {1})", direction, keyValPair.Value.currentDirection);
            }

            keyValPair.Value.currentDirection = direction;

            if (deviceActions.Select.WasPressed)
            {
                this.SelectableManager.HandleInteract();
            }

            switch(this.InteractiveManual.CurrentView)
            {
                // The else-if chain handles at most one of these per device per frame, and earlier
                // branches win; pressing NextPage while holding a zoom trigger pages without
                // zooming.
                case InteractiveManual.ViewEnum.LargePages:
                    if(deviceActions.PreviousPage.WasPressed)
                    {
                        this.InteractiveManual.LargePageView.PreviousPage();
                    }
                    else if (deviceActions.NextPage.WasPressed)
                    {
                        this.InteractiveManual.LargePageView.NextPage();
                    }
                    else if (deviceActions.Deselect.WasPressed)
                    {
                        this.InteractiveManual.LargePageView.SwitchToGridView();
                    }
                    else if(deviceActions.ZoomIn.Value > this.ZoomThreshold)
                    {
                        // The zoom step grows with the trigger value and frame time: a value of
                        // 1.0, a deltaTime of 0.016 and a factor of 2 give 0.032 for this frame.
                        this.InteractiveManual.LargePageView.Zoom(deviceActions.ZoomIn.Value * Time.deltaTime * this.ZoomScaleFactor);
                    }
                    else if (deviceActions.ZoomOut.Value > this.ZoomThreshold)
                    {
                        this.InteractiveManual.LargePageView.Zoom(-deviceActions.ZoomOut.Value * Time.deltaTime * this.ZoomScaleFactor);
                    }
                    else if (deviceActions.ToggleSideBySideView.WasPressed)
                    {
                        this.InteractiveManual.LargePageView.ToggleSideBySideView();
                    }
                    else if(deviceActions.ToggleHelp.WasPressed)
                    {
                        this.InteractiveManual.ToggleHelpOverlay();
                    }

                    // Panning runs outside the chain, so it can combine with any action above; 0.1
                    // is a dead zone on the length of the stick vector.
                    if(deviceActions.Pan.Value.magnitude > 0.1f)
                    {
                        float x = Mathf.Clamp(deviceActions.Pan.X * Time.deltaTime * this.PanScaleFactor, -this.PanScaleFactor * 0.5f, this.PanScaleFactor * 0.5f);
                        // Y is negated so that stick-up maps to negative pan Y, and each axis is
                        // clamped to half the scale factor.
                        float y = Mathf.Clamp(-deviceActions.Pan.Y * Time.deltaTime * this.PanScaleFactor, -this.PanScaleFactor * 0.5f, this.PanScaleFactor * 0.5f);

                        // Pans only when the vertical part is larger, and then passes both
                        // components. x 0.01 with y -0.02 pans, while equal sizes or a larger x
                        // pan nothing.
                        if(Mathf.Abs(x) < Mathf.Abs(y))
                        {
                            this.InteractiveManual.LargePageView.Pan(new Vector2(x, y));
                        }
                    }

                    break;
                case InteractiveManual.ViewEnum.GridView:
                    if (deviceActions.ToggleHelp.WasPressed)
                    {
                        this.InteractiveManual.ToggleHelpOverlay();
                    }
                    else if (deviceActions.Deselect.WasPressed && !AbstractPlatformUtil.Instance.IsVRMode() && SceneManager.Instance.SetupState.ExitInGameManual())
                    {
                        // Reached only when Deselect was pressed outside VR mode, because
                        // ExitInGameManual is evaluated last in the condition; its result decides
                        // the exit.
                        exitManual = true;
                    }
                    break;
            }
        }
        // The exit waits until after the loop because RemoveAllDevices changes the dictionary
        // being enumerated, which would throw.
        if (exitManual)
        {
            this.RemoveAllDevices();
        }
    }

    /// <summary>
    /// Any entry other than InputDevice.Null counts as a gamepad; InteractiveManual must already be
    /// assigned, since it is used here without a null check.
    /// </summary>
    protected void RefreshHelpVisuals()
    {
        bool showGamepad = false;
        foreach (InputDevice device in this.devices.Keys)
        {
            if (device != InputDevice.Null)
            {
                showGamepad = true;
                break;
            }
        }
        this.InteractiveManual.HelpHUD.ShowGamepadObjects(showGamepad);
        this.InteractiveManual.HelpOverlay.ShowGamepadObjects(showGamepad);
    }
}
