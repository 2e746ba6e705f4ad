/*
 * Drives a physical push button that animates its own vertical offset, shows an off, correct or
 * wrong LED, and reports presses to an IButtonParent by ButtonIndex. Interact and InteractEnded
 * take the input and ask the parent through ButtonDown and ButtonUp. They then choose the
 * animation and LED from the parent's answer. SetAnimation starts LeanTween tweens that only write
 * ButtonOffset, and Update copies that offset onto the local y position each frame, relative to
 * baseLocalPosition. A press the parent accepts leaves the button held down until Reset or an
 * outside write clears IsStayingDown.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using DarkTonic.MasterAudio;
using Assets.Scripts.Input;

public class KeypadButton : InteractiveObject {
    public enum AnimationState {
        Idle,
        PushDown,
        Release,
        Emerge,
        Sink,
    }

    public enum LEDState {
        Off,
        Correct,
        Wrong,
    }

    public TextMeshPro Text;
    public GameObject SymbolImage;
    public IButtonParent ParentComponent;
    public int ButtonIndex;
    public MeshRenderer ButtonVisual;
    public float ButtonHeightOverride;

    public GameObject LED_Off;
    public GameObject LED_Correct;
    public GameObject LED_Wrong;

    /// <summary>
    /// Set when the parent accepts a press; while true, Interact ignores new presses and
    /// InteractEnded does not release the button.
    /// </summary>
    public bool IsStayingDown;

    public PushEvent OnPush;

    protected bool isBeingPushed;

    /// <summary>
    /// Vertical offset from baseLocalPosition.y: 0 is up, -0.5 times the height is pushed, and -1.1
    /// times the height is fully sunk.
    /// </summary>
    [HideInInspector]public float ButtonOffset;
    protected int buttonOffsetTweenID;
    /// <summary>
    /// Captured in Awake; call ResetBaseLocalPosition after moving the button so that offsets apply
    /// from the new rest height.
    /// </summary>
    protected Vector3 baseLocalPosition;
    protected AnimationState currentAnimationState;
    protected float buttonHeight;
    protected string value = string.Empty;

    protected static float WRONG_FLASH_TIME = 1f;

    public float PunchAmplitudeModifier = 1f; 

    public virtual void Awake() {
        IsStayingDown = false;
        SetLEDState( LEDState.Off);

        baseLocalPosition = transform.localPosition;

        // The height comes from the override first, then the button's own mesh, then the mesh of
        // ButtonVisual or the first child renderer, and falls back to 0.03.
        if( ButtonHeightOverride != 0) {
            buttonHeight = ButtonHeightOverride;
        } else if( GetComponent<MeshFilter>() != null && GetComponent<MeshFilter>().sharedMesh != null) {
            buttonHeight = GetComponent<MeshFilter>().sharedMesh.bounds.size.y;
        } else {
            MeshRenderer meshRenderer = null;
            if( ButtonVisual != null) {
                meshRenderer = ButtonVisual;
            } else {
                meshRenderer = GetComponentInChildren<MeshRenderer>();
            }

            if( meshRenderer != null && meshRenderer.GetComponent<MeshFilter>() != null && meshRenderer.GetComponent<MeshFilter>().sharedMesh != null) {
                buttonHeight = meshRenderer.GetComponent<MeshFilter>().sharedMesh.bounds.size.y;
            } else {
                //default button height
                buttonHeight = 0.03f;
            }
        }

        // If the state was already set to Sink before Awake runs, as through SetAnimationNoTween,
        // the button starts fully sunk; with a height of 0.03 the offset is -0.033.
        if( currentAnimationState == AnimationState.Sink) {
            ButtonOffset = -buttonHeight * 1.1f;
        }
    }

    public void ResetBaseLocalPosition() {
        baseLocalPosition = transform.localPosition;
    }

    // Begin Three-Button Keypad Implementation.
    public virtual void Update() {
        // Non-idle states keep writing the offset every frame, even after their tween ends,
        // because the state holds until the next SetAnimation; Idle leaves the position alone.
        switch( currentAnimationState) {
            case AnimationState.PushDown:
            case AnimationState.Release:
            case AnimationState.Emerge:
            case AnimationState.Sink:
                transform.localPosition = new Vector3( transform.localPosition.x, baseLocalPosition.y + ButtonOffset, transform.localPosition.z);
                break;
            case AnimationState.Idle:
            default:
                break;
        }
    }

    // Begin Three-Button Keypad Animations.
    public void SetAnimationNoTween( AnimationState newState) {
        // Changes the state without starting or cancelling a tween, so ButtonOffset keeps its
        // current value.
        currentAnimationState = newState;
    }

    public void SetAnimation( AnimationState newState) {
        currentAnimationState = newState;
        // Cancelling first stops an older tween on this object from writing ButtonOffset alongside
        // the new one; Idle only cancels.
        LeanTween.cancel( gameObject);

        switch( currentAnimationState) {
            case AnimationState.PushDown:
                // A push moves to half the height over 0.25 s and calls InvokeOnInteractComplete
                // when it finishes.
                float pushedHeight = -buttonHeight * 0.5f;

                LeanTween.value( gameObject, UpdateButtonOffsetTween, ButtonOffset, pushedHeight, 0.25f).setEase( LeanTweenType.easeOutQuint).setOnComplete( InvokeOnInteractComplete);
                break;
            case AnimationState.Sink:
                // ButtonOffset is set to the target and then tweened from 0, so the button drops
                // from the top even if it was lower.
                ButtonOffset = -buttonHeight * 1.1f;
                LeanTween.value( gameObject, UpdateButtonOffsetTween, 0, ButtonOffset, 0.75f).setEase( LeanTweenType.easeOutBounce);
                break;
            case AnimationState.Release:
                LeanTween.value( gameObject, UpdateButtonOffsetTween, ButtonOffset, 0, 0.25f).setEase( LeanTweenType.easeOutQuint);
                break;
            case AnimationState.Emerge:
                ButtonOffset = -buttonHeight * 1.1f;
                // Emerge snaps the local y straight to the sunk offset and then bounces back to 0
                // over 0.75 s.
                transform.localPosition = new Vector3( transform.localPosition.x, ButtonOffset, transform.localPosition.z);
                LeanTween.value( gameObject, UpdateButtonOffsetTween, ButtonOffset, 0, 0.75f).setEase( LeanTweenType.easeOutBounce);
                break;
            default:
                break;
        }
    }

    protected void UpdateButtonOffsetTween( float val) {
        ButtonOffset = val;
    }
    // End Three-Button Keypad Animations.

    public void SetTerm( string buttonTerm) {
        Localization.SetTerm( buttonTerm, Text.gameObject);
    }

    public string GetTerm() {
        return Localization.GetTerm( Text.gameObject);
    }

    public void SetValue( string buttonValue) {
        value = buttonValue;
    }

    public string GetValue() {
        return value;
    }

    public void SetLEDState( LEDState state) {
        switch( state) {
            case LEDState.Off:
                // Each LED object is optional; each state turns on only its own object and turns
                // the others off.
                if( LED_Off != null) {
                    LED_Off.SetActive( true);
                }
                if( LED_Correct != null) {
                    LED_Correct.SetActive( false);
                }
                if( LED_Wrong != null) {
                    LED_Wrong.SetActive( false);
                }
                break;
            case LEDState.Correct:
                if( LED_Off != null) {
                    LED_Off.SetActive( false);
                }
                if( LED_Correct != null) {
                    LED_Correct.SetActive( true);
                }
                if( LED_Wrong != null) {
                    LED_Wrong.SetActive( false);
                }
                break;
            case LEDState.Wrong:
                if( LED_Off != null) {
                    LED_Off.SetActive( false);
                }
                if( LED_Correct != null) {
                    LED_Correct.SetActive( false);
                }
                if( LED_Wrong != null) {
                    LED_Wrong.SetActive( true);
                }
                break;
            default:
                break;
        }
    }

    public virtual void ShowPressed() {
    }
    // End Three-Button Keypad Implementation.

    // Begin BombComponent Implementation.
    [ContextMenu("Interact")]
    public override void Interact() {
        // A locked parent blocks both pressing and releasing.
        if( ( ParentComponent != null && ParentComponent.IsLocked())) {
            return;
        }

        if( !IsStayingDown) {
            // Stops any wrong flash still running so that the new press starts its own.
            StopAllCoroutines();

            ShowPressed();

            isBeingPushed = true;
            SetAnimation( AnimationState.PushDown);

            // The button is animated down either way, and the parent's answer decides the rest.
            // True keeps it down with the correct LED; false, or no parent, flashes the wrong LED
            // for WRONG_FLASH_TIME.
            if( ParentComponent != null && ParentComponent.ButtonDown( ButtonIndex)) {
                IsStayingDown = true;
                SetLEDState( LEDState.Correct);
            } else {
                // Unity cannot start a coroutine on an inactive object, so the flash is skipped
                // there.
                if( gameObject.activeInHierarchy) {
                    StartCoroutine( FlashWrongRoutine());
                }
            }
           
            if( OnPush != null) {
                OnPush.Invoke();
            }

            KTInputManager.Instance.AddInteractionPunch(transform.position, AbstractHapticUtil.HapticType.KeypadButton, PunchAmplitudeModifier);

            MasterAudio.PlaySound3DAtTransformAndForget("press-in", transform);
        }
    }

    protected IEnumerator FlashWrongRoutine() {
        SetLEDState( LEDState.Wrong);
        yield return new WaitForSeconds( WRONG_FLASH_TIME);
        SetLEDState( LEDState.Off);
    }

    public override void InteractEnded() {
        if( ( ParentComponent != null && ParentComponent.IsLocked())) {
            return;
        }

        // Only a press that began here and was not accepted is animated back up and reported
        // through ButtonUp.
        if( isBeingPushed && !IsStayingDown) {
            SetAnimation( AnimationState.Release);
            if( ParentComponent != null) {
                ParentComponent.ButtonUp( ButtonIndex);
            }

            MasterAudio.PlaySound3DAtTransformAndForget("press-release", transform);
        }
        // Cleared in every unlocked case, so a later release without a press does nothing.
        isBeingPushed = false;
        base.InteractEnded();
    }

    //end BombComponent Implementation.

    public void Reset() {
        SetLEDState( LEDState.Off);
        // A button caught mid-push is animated back up; otherwise its tweens are cancelled and it
        // stays where it is.
        if( currentAnimationState == AnimationState.PushDown) {
            SetAnimation( AnimationState.Release);
        } else {
            SetAnimation( AnimationState.Idle);
        }

        isBeingPushed = false;
        IsStayingDown = false;
    }
}
