/*
 * Wraps one Oculus Touch controller, chosen by ControllerType, and turns its per-frame OVRInput
 * state into readable properties and events. Update samples linear velocity and derives angular
 * velocity from the rotation change since the previous frame. It also fires press and release
 * delegates for buttons One to Four and Start, using OVRInput's edge queries. The analog index and
 * grip triggers become buttons by comparing them with a threshold and remembering last frame's
 * state. Every press, including trigger and grip presses, also raises AnyButtonPressed; releases
 * do not.
 */
using UnityEngine;

/// <summary>
/// Oculus Touch device wrapper for assisting Unity input system.
/// </summary>
public class KTOculusTouchDevice : MonoBehaviour
{
    /// <summary>
    /// Controller mask passed to every OVRInput query. IsConnected treats it as a bit set, so a
    /// combined mask counts as connected only when all of its bits are connected.
    /// </summary>
    public OVRInput.Controller ControllerType;
    public System.Action AnyButtonPressed;
    public System.Action PrimaryIndexTriggerPulled;
    public System.Action PrimaryIndexTriggerReleased;
    public System.Action PrimaryHandTriggerPulled;
    public System.Action PrimaryHandTriggerReleased;
    public System.Action ButtonOnePressed;
    public System.Action ButtonOneReleased;
    public System.Action ButtonTwoPressed;
    public System.Action ButtonTwoReleased;
    public System.Action ButtonThreePressed;
    public System.Action ButtonThreeReleased;
    public System.Action ButtonFourPressed;
    public System.Action ButtonFourReleased;
    public System.Action ButtonStartPressed;
    public System.Action ButtonStartReleased;

    public Vector3 Velocity { get; protected set; }
    public Vector3 AngularVelocity { get; protected set; }

    /// <summary>
    /// Orientation from the previous Update, used as the baseline for AngularVelocity. Until the
    /// first Update it holds the default quaternion value.
    /// </summary>
    protected Quaternion lastRotation;
    /// <summary>
    /// Previous frame's thresholded trigger and grip states. Comparing against them yields exactly
    /// one press and one release each time the threshold is crossed.
    /// </summary>
    protected bool lastPrimaryTrigger;
    protected bool lastPrimaryGrip;
    /// <summary>
    /// The test is strictly greater than, so a trigger at 0.75 counts as held but one at exactly
    /// 0.7 does not.
    /// </summary>
    protected float TriggerAsButtonThreshold = 0.7f;

    protected void Awake()
    {
    }
    
    public bool IsConnected()
    {
        return (OVRInput.GetConnectedControllers() & ControllerType) == ControllerType;
    }
    
    public bool Button1 { get { return OVRInput.Get(OVRInput.Button.One, ControllerType); } }
    public bool Button2 { get { return OVRInput.Get(OVRInput.Button.Two, ControllerType); } }
    public bool ButtonJoystick { get { return OVRInput.Get(OVRInput.Button.PrimaryThumbstick, ControllerType); } }
    public float Trigger { get { return OVRInput.Get(OVRInput.Axis1D.PrimaryIndexTrigger, ControllerType); } }
    public float GripTrigger { get { return OVRInput.Get(OVRInput.Axis1D.PrimaryHandTrigger, ControllerType); } }
    public Vector2 Joystick { get { return OVRInput.Get(OVRInput.Axis2D.PrimaryThumbstick, ControllerType); } }

    void Update()
    {
        Velocity = OVRInput.GetLocalControllerVelocity(ControllerType);
        // lastRotation is read here before the next line overwrites it. The result is degrees per
        // frame, not per second, because nothing divides by frame time.
        AngularVelocity = GetAngularVelocity(transform.rotation, lastRotation);
        lastRotation = transform.rotation;

        // The down edge is checked first, so if GetDown is true for a button, its GetUp check is
        // skipped in that frame.
        var buttonNames = new OVRInput.Button[] { OVRInput.Button.One, OVRInput.Button.Two, OVRInput.Button.Three, OVRInput.Button.Four, OVRInput.Button.Start };
        for (int i = 0; i < buttonNames.Length; ++i)
        {
            if (OVRInput.GetDown(buttonNames[i], ControllerType))
            {
                OnButtonPressed(buttonNames[i]);
            }
            else if (OVRInput.GetUp(buttonNames[i], ControllerType))
            {
                OnButtonReleased(buttonNames[i]);
            }
        }

        // For example, trigger values 0.5, 0.8, 0.9, 0.6 over four frames fire a press at 0.8 and
        // a release at 0.6, with nothing in between.
        bool isPrimaryTriggerDown = Trigger > TriggerAsButtonThreshold;
        if (isPrimaryTriggerDown && !lastPrimaryTrigger)
        {
            OnButtonPressed(OVRInput.Button.PrimaryIndexTrigger);
        }
        if (!isPrimaryTriggerDown && lastPrimaryTrigger)
        {
            OnButtonReleased(OVRInput.Button.PrimaryIndexTrigger);
        }
        lastPrimaryTrigger = isPrimaryTriggerDown;

        // The grip uses the same edge logic with its own remembered state, so trigger and grip
        // edges are independent.
        bool isPrimaryGripDown = GripTrigger > TriggerAsButtonThreshold;
        if (isPrimaryGripDown && !lastPrimaryGrip)
        {
            OnButtonPressed(OVRInput.Button.PrimaryHandTrigger);
        }
        if (!isPrimaryGripDown && lastPrimaryGrip)
        {
            OnButtonReleased(OVRInput.Button.PrimaryHandTrigger);
        }
        lastPrimaryGrip = isPrimaryGripDown;
    }

    /// <summary>
    /// The delta rotation turns the previous orientation into the current one. eulerAngles gives
    /// values in [0, 360), and DeltaAngle(0, a) maps each into the range -180 to 180, so 350
    /// becomes -10.
    /// </summary>
    protected Vector3 GetAngularVelocity(Quaternion currentRotation, Quaternion lastRotation)
    {
        Quaternion deltaRotation = currentRotation * Quaternion.Inverse(lastRotation);
        return new Vector3(Mathf.DeltaAngle(0, deltaRotation.eulerAngles.x),
                            Mathf.DeltaAngle(0, deltaRotation.eulerAngles.y),
                            Mathf.DeltaAngle(0, deltaRotation.eulerAngles.z));
    }

    /// <summary>
    /// Raises the matching press delegate if it has subscribers, then always raises
    /// AnyButtonPressed. A button outside the switch raises only the latter.
    /// </summary>
    protected virtual void OnButtonPressed(OVRInput.Button button)
    {
        switch (button)
        {
            case OVRInput.Button.PrimaryIndexTrigger:
                if (PrimaryIndexTriggerPulled != null)
                {
                    PrimaryIndexTriggerPulled();
                }
                break;
            case OVRInput.Button.PrimaryHandTrigger:
                if (PrimaryHandTriggerPulled != null)
                {
                    PrimaryHandTriggerPulled();
                }
                break;
            case OVRInput.Button.One:
                if (ButtonOnePressed != null)
                {
                    ButtonOnePressed();
                }
                break;
            case OVRInput.Button.Two:
                if (ButtonTwoPressed != null)
                {
                    ButtonTwoPressed();
                }
                break;
            case OVRInput.Button.Three:
                if (ButtonThreePressed != null)
                {
                    ButtonThreePressed();
                }
                break;
            case OVRInput.Button.Four:
                if (ButtonFourPressed != null)
                {
                    ButtonFourPressed();
                }
                break;
            case OVRInput.Button.Start:
                if (ButtonStartPressed != null)
                {
                    ButtonStartPressed();
                }
                break;
        }

        OnAnyButtonPressed();
    }
    /// <summary>
    /// Release counterpart of OnButtonPressed. It raises only the matching delegate, with no
    /// any-button event.
    /// </summary>
    protected virtual void OnButtonReleased(OVRInput.Button button)
    {
        switch (button)
        {
            case OVRInput.Button.PrimaryIndexTrigger:
                if (PrimaryIndexTriggerReleased != null)
                {
                    PrimaryIndexTriggerReleased();
                }
                break;
            case OVRInput.Button.PrimaryHandTrigger:
                if (PrimaryHandTriggerReleased != null)
                {
                    PrimaryHandTriggerReleased();
                }
                break;
            case OVRInput.Button.One:
                if (ButtonOneReleased != null)
                {
                    ButtonOneReleased();
                }
                break;
            case OVRInput.Button.Two:
                if (ButtonTwoReleased != null)
                {
                    ButtonTwoReleased();
                }
                break;
            case OVRInput.Button.Three:
                if (ButtonThreeReleased != null)
                {
                    ButtonThreeReleased();
                }
                break;
            case OVRInput.Button.Four:
                if (ButtonFourReleased != null)
                {
                    ButtonFourReleased();
                }
                break;
            case OVRInput.Button.Start:
                if (ButtonStartReleased != null)
                {
                    ButtonStartReleased();
                }
                break;
        }
    }

    /// <summary>
    /// Vibration frequency is fixed at 1, so only the amplitude varies between calls.
    /// </summary>
    internal void SetHaptics(float amplitude)
    {
        OVRInput.SetControllerVibration(1f, amplitude, ControllerType);
    }

    /// <summary>
    /// Virtual, so subclasses can react to every press, including trigger and grip presses.
    /// </summary>
    protected virtual void OnAnyButtonPressed()
    {
        if (AnyButtonPressed != null)
        {
            AnyButtonPressed();
        }
    }
}
