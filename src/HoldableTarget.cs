/*
 * Repositions its own transform to suit the current control scheme. The local pose captured at
 * Start is kept, and each control type change rebuilds the pose from it. Initialize subscribes
 * once to KTInputManager's change event and applies the current scheme at once, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

/// <summary>
/// Adjust the position and/or rotation of the target (parent) transform
/// to match the gripping position of the Holdable.  For example,
/// an NPC might hold a Holdable weapon with a special extending
/// holding handle.
/// </summary>
public class HoldableTarget : MonoBehaviour
{
    public int AnimationIndex = 0;

    /// <summary>
    /// The local pose is captured once at Start, and every case computes from it, so repeated
    /// changes never pile up offsets.
    /// </summary>
    protected Vector3 originalEulerAngles;
    protected Vector3 originalPosition;
    public Vector3 OriginalPosition { get { return this.originalPosition; } }

    public HoldableTargetSettings Settings;
    protected bool isInitialized = false;
    protected static float ThreeDOFEulerX = -1.5f;
    protected static float ThreeDOFPositionYOffset = -0.12f;

    void Start()
    {
        this.originalEulerAngles = this.transform.localEulerAngles;
        this.originalPosition = this.transform.localPosition;

        Initialize();
    }

    /// <summary>
    /// The guard subscribes the handler only once; if KTInputManager has no instance yet, nothing
    /// happens and a later call can try again.
    /// </summary>
    public void Initialize()
    {
        if(!this.isInitialized && KTInputManager.Instance != null)
        {
            KTInputManager.Instance.OnControlTypeChanged += this.OnControlTypeChanged;
            // Applies the current scheme now instead of waiting for the next change event.
            this.OnControlTypeChanged();
            this.isInitialized = true;
        }
    }

    void OnDestroy()
    {
        if(KTInputManager.Instance != null)
        {
            KTInputManager.Instance.OnControlTypeChanged -= this.OnControlTypeChanged;
        }
    }

    public void OnControlTypeChanged()
    {
        switch(KTInputManager.Instance.CurrentControlType)
        {
            case Assets.Scripts.Input.ControlType.ThreeDOF:
                transform.localEulerAngles = new Vector3(HoldableTarget.ThreeDOFEulerX, this.originalEulerAngles.y, this.originalEulerAngles.z);
                transform.localPosition = new Vector3(this.originalPosition.x, this.originalPosition.y + HoldableTarget.ThreeDOFPositionYOffset, this.originalPosition.z);
                break;
            // Touch only offsets the position by the settings asset and leaves rotation as the
            // previous case set it.
            case Assets.Scripts.Input.ControlType.Touch:
                if(this.Settings != null)
                {
                    transform.localPosition = this.originalPosition + this.Settings.PositionOffset;
                }
                else
                {
                    Debug.LogFormat("HoldableTarget: {0} doesn't have Settings assigned.", this.gameObject.name);
                }
                break;
            // Any other control type restores the captured pose exactly.
            default:
                transform.localEulerAngles = this.originalEulerAngles;
                transform.localPosition = this.originalPosition;
                break;
        }
    }

    /// <summary>
    /// In the editor, draws a yellow 100-unit line along forward while the object is selected, then
    /// restores the previous gizmo color.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Color c = Gizmos.color;
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * 100);
        Gizmos.color = c;
    }
}
