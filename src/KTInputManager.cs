using System;
using System.Collections.Generic;
using Assets.Scripts.Input;
using Assets.Scripts.Platform;
using InControl;
using log4net;
using UnityEngine;

/// <summary>
/// The input hub. It owns the input schemes (gamepad, mouse, touch, gaze, three-DOF, motion and
/// the in-game manual's controls) and the selection managers, knows which scheme is active and
/// which pad is the player's, and passes selection, haptic and held-object requests on.
/// </summary>
public class KTInputManager : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger("Input");

	public static KTInputManager Instance { get; protected set; }

	/// <summary>
	/// The player's pad; InputDevice.Null until one is chosen.
	/// </summary>
	public static InputDevice CurrentDevice { get; protected set; }

	/// <summary>
	/// The other attached pads, which may drive the manual on a second screen.
	/// </summary>
	public static List<InputDevice> CurrentSecondScreenDevices = new List<InputDevice>();

	public GamepadControls GamepadControls;
	public MouseControls MouseControls;
	public TouchControls TouchControls;
	public GazeControls GazeControls;
	public ThreeDOFControls ThreeDOFControls;
	public MotionControls MotionControls;
	public InteractiveManualControls InGameManualControls;

	public SelectableManager SelectableManager;
	public SelectableManager ManualSelectableManager;

	public float DefaultMaxLaserDistance = 10f;

	public event Action OnControlTypeChanged;

	public ControlType CurrentControlType { get; protected set; }

	public Selectable RootSelectable { get; set; }

	public float MaxLaserDistance { get; protected set; }

	protected AbstractControls activeControls;
	protected bool controlTypeSet;
	protected bool interactionAllowed;
	protected bool inManualMode;
	protected AbstractHapticUtil hapticUtil;
	protected PlayerController playerController;

	protected void Awake()
	{
		Instance = this;
		CurrentDevice = InputDevice.Null;
		CurrentSecondScreenDevices.Clear();
		MaxLaserDistance = DefaultMaxLaserDistance;
		EnableInteraction();
	}

	protected void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	protected IEnumerable<AbstractControls> GetAllControls()
	{
		AbstractControls[] all = { GamepadControls, MouseControls, TouchControls, GazeControls, ThreeDOFControls, MotionControls };
		foreach (AbstractControls controls in all)
		{
			if (controls != null)
			{
				yield return controls;
			}
		}
	}

	protected AbstractControls GetControls(ControlType controlType)
	{
		switch (controlType)
		{
			case ControlType.Gamepad:
				return GamepadControls;
			case ControlType.Mouse:
				return MouseControls;
			case ControlType.Touch:
				return TouchControls;
			case ControlType.Gaze:
				return GazeControls;
			case ControlType.ThreeDOF:
				return ThreeDOFControls;
			default:
				return MotionControls;
		}
	}

	/// <summary>
	/// Gaze and three-DOF controls are mounted on the rig of the new player.
	/// </summary>
	public void SetPlayerController(PlayerController controller)
	{
		playerController = controller;
		if (GazeControls != null)
		{
			controller.CameraRig.AddGazeControls(GazeControls);
		}
		if (ThreeDOFControls != null)
		{
			controller.CameraRig.AddThreeDOFControls(ThreeDOFControls);
		}
		controller.CameraRig.LateInitialize();
	}

	/// <summary>
	/// Makes the scheme active. A type the platform does not support is refused. With
	/// selectRootDefault the selection restarts at the root's default.
	/// </summary>
	public void SetControlType(ControlType controlType, bool selectRootDefault = true)
	{
		if (!AbstractPlatformUtil.Instance.IsControlTypeSupported(controlType))
		{
			logger.WarnFormat("Control type {0} is not supported on this platform.", controlType);
			return;
		}

		bool changed = !controlTypeSet || controlType != CurrentControlType;
		CurrentControlType = controlType;
		controlTypeSet = true;
		activeControls = GetControls(controlType);

		if (changed)
		{
			logger.InfoFormat("Control type: {0}", controlType);
			if (hapticUtil != null)
			{
				hapticUtil.StopVibrate();
			}
			hapticUtil = AbstractPlatformUtil.Instance.CreateHapticUtil();
		}

		if (selectRootDefault)
		{
			SelectRootDefault();
		}

		if (changed && OnControlTypeChanged != null)
		{
			OnControlTypeChanged();
		}
	}

	public bool IsActiveController(AbstractControls controls)
	{
		return controls != null && controls == activeControls;
	}

	public bool IsMotionControlMode()
	{
		return CurrentControlType == ControlType.Motion;
	}

	/// <summary>
	/// The gamepad scheme reads this pad from now on; the other attached pads become the
	/// second-screen pads.
	/// </summary>
	public void SetCurrentDevice(InputDevice device)
	{
		logger.DebugFormat("Current device: {0}", device.Name);
		CurrentDevice = device;
		if (GamepadControls != null && GamepadControls.Initialized)
		{
			GamepadControls.SetDevice(device);
		}

		CurrentSecondScreenDevices.Clear();
		foreach (InputDevice attached in InputManager.Devices)
		{
			if (attached != device)
			{
				CurrentSecondScreenDevices.Add(attached);
			}
		}
		if (SecondScreenManager.Instance != null && SecondScreenManager.Instance.SecondScreenControls != null)
		{
			SecondScreenManager.Instance.SecondScreenControls.SetDevices(CurrentSecondScreenDevices);
		}
	}

	public Selectable GetCurrentSelectable()
	{
		return SelectableManager.GetCurrentSelectable();
	}

	public void Select(Selectable selectable)
	{
		SelectableManager.Select(selectable, false);
	}

	public void SelectRootDefault()
	{
		SelectableManager.SelectRootDefault();
	}

	public void ClearSelection()
	{
		SelectableManager.ClearSelection();
		foreach (AbstractControls controls in GetAllControls())
		{
			controls.ClearSelection();
		}
	}

	public void LetGo()
	{
		SelectableManager.LetGo();
	}

	public void HandleCancel()
	{
		SelectableManager.HandleCancel();
	}

	public void EnableInteraction()
	{
		interactionAllowed = true;
		foreach (AbstractControls controls in GetAllControls())
		{
			controls.EnableInteraction();
		}
		UpdateGamepadEnabled();
	}

	public void DisableInteraction()
	{
		interactionAllowed = false;
		foreach (AbstractControls controls in GetAllControls())
		{
			controls.DisableInteraction();
		}
		UpdateGamepadEnabled();
	}

	/// <summary>
	/// The gamepad scheme does not check IsInteractionAllowed itself, so it is switched off while
	/// interaction is not allowed or the manual has the pad. Input pressed meanwhile is dropped.
	/// </summary>
	protected void UpdateGamepadEnabled()
	{
		if (GamepadControls == null)
		{
			return;
		}
		bool enable = interactionAllowed && !inManualMode;
		if (enable && !GamepadControls.enabled && GamepadControls.Initialized)
		{
			GamepadControls.ClearInputState();
		}
		GamepadControls.enabled = enable;
	}

	public void SetControlsMode(AbstractControls.ControlsMode mode)
	{
		foreach (AbstractControls controls in GetAllControls())
		{
			controls.SetControlsMode(mode);
		}
		if (playerController != null)
		{
			playerController.CameraRig.PositionUpdated(mode == AbstractControls.ControlsMode.Menu);
		}
	}

	public bool MenuHotkeyDown()
	{
		return activeControls != null && activeControls.MenuActionPressed();
	}

	/// <summary>
	/// In the manual the manual's controls take the player's pad and the room's controls stop.
	/// Leaving it, the room's root comes back with the manual's view button selected.
	/// </summary>
	public void SetManualMode(bool inManual, Selectable roomRoot, Selectable viewManualButton)
	{
		inManualMode = inManual;
		InGameManualControls.enabled = inManual;
		if (inManual)
		{
			InGameManualControls.SelectableManager = ManualSelectableManager;
			InGameManualControls.ReplaceWithNewDevices(new List<InputDevice> { CurrentDevice });
		}
		else
		{
			InGameManualControls.RemoveAllDevices();
			RootSelectable = roomRoot;
			SelectableManager.Select(viewManualButton, false);
		}
		UpdateGamepadEnabled();
	}

	public bool HighlightOnInteraction()
	{
		return activeControls != null && activeControls.HighlightOnInteraction();
	}

	public bool ShouldPushFloatingHoldablesBackFromCamera()
	{
		return activeControls != null && activeControls.ShouldPushFloatingHoldablesBackFromCamera();
	}

	public void ResetRotation()
	{
		if (activeControls != null)
		{
			activeControls.ResetRotation();
		}
	}

	/// <summary>
	/// A held object turns to its focus pose unless the player's hand holds it.
	/// </summary>
	public bool ShouldRotateOnFocus()
	{
		return !IsMotionControlMode();
	}

	public Quaternion GetControlRotation()
	{
		return SelectableManager.GetControlRotation();
	}

	public void RotateBaseObject(Quaternion startingRotation, Quaternion targetRotation, float tweenTime)
	{
		SelectableManager.RotateBaseObject(startingRotation, targetRotation, tweenTime);
	}

	public void RotateControlsToFocus(Quaternion targetRotation, float tweenTime)
	{
		SelectableManager.RotateControlsToFocus(targetRotation, tweenTime);
	}

	/// <summary>
	/// A press felt in the hand: on the gamepad the held object is nudged too; every scheme
	/// vibrates.
	/// </summary>
	public void AddInteractionPunch(Vector3 pointOfContact, AbstractHapticUtil.HapticType hapticType, float punchAmplitudeModifier = 1.0f, float punchDuration = 0.75f, float punchOscillationPeriod = 0.3f)
	{
		if (GamepadControls != null && IsActiveController(GamepadControls))
		{
			GamepadControls.AddInteractionPunch(pointOfContact, hapticType, punchAmplitudeModifier, punchDuration, punchOscillationPeriod);
		}
		else
		{
			Vibrate(hapticType, punchAmplitudeModifier);
		}
	}

	public void Vibrate(AbstractHapticUtil.HapticType hapticType, float intensityModifier = 1f)
	{
		if (hapticUtil != null)
		{
			hapticUtil.Vibrate(hapticType, intensityModifier);
		}
	}

	public void StopVibrate()
	{
		if (hapticUtil != null)
		{
			hapticUtil.StopVibrate();
		}
	}

	/// <summary>
	/// Called every frame so timed vibrations start and stop on the device.
	/// </summary>
	public void UpdateVibrate()
	{
		if (hapticUtil != null)
		{
			hapticUtil.HandleVibrate();
		}
	}

	/// <summary>
	/// Flashes the light of the player's pad white.
	/// </summary>
	public void Flash()
	{
		CurrentDevice.SetLightFlash(0.1f, 0.1f);
	}

	public void SetMaxLaserDistance(float distance)
	{
		MaxLaserDistance = distance;
	}

	public void ClearMaxLaserDistance()
	{
		MaxLaserDistance = DefaultMaxLaserDistance;
	}
}
