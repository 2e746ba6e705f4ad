/*
 * Shows the arrow buttons for turning a held bomb and turns clicks into the six direction events.
 * HandlePitchChanged and HandleYawChanged reduce tilt and spin to a PitchState and a YawState, and
 * HandleStateChanged uses that pair to choose which arrows are visible. OnEnable rereads tilt and
 * spin from the SelectableManager, since both handlers ignore updates while the panel is fading or
 * faded out. Left, right and roll clicks are mirrored while the pitch state is Bottom.
 * SetButtonPositions moves only the arrows whose stored position is marked dirty.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

using DarkTonic.MasterAudio;

using Assets.Scripts.Settings;

public class BombRotationUI : AbstractUI
{
    private enum PitchState
    {
        Top,    //BackOfBomb is now TopOfBomb
        Middle,
        Bottom, //FrontOfBomb is now BottomOfBomb
    }

    private enum YawState
    {
        Face,
        Side,
    }

    /// <summary>
    /// Pitch beyond plus or minus 63 degrees counts as tipped toward top or bottom; anything in
    /// between is Middle.
    /// </summary>
    private const float PITCH_STATE_THRESHOLD = 63f;

    [SerializeField]
    private Button UpArrow;
    [SerializeField]
    private Button DownArrow;
    [SerializeField]
    private Button LeftArrow;
    [SerializeField]
    private Button RightArrow;
    [SerializeField]
    private Button RollLeftArrow;
    [SerializeField]
    private Button RollRightArrow;

    /// <summary>
    /// Starts at Middle; mYawState defaults to Face, the first enum value.
    /// </summary>
    private PitchState mPitchState = PitchState.Middle;
    private YawState mYawState;

    public event Action OnUp;
    public event Action OnDown;
    public event Action OnLeft;
    public event Action OnRight;
    public event Action OnRollLeft;
    public event Action OnRollRight;

    void Start()
    {
        UpArrow.onClick.AddListener(HandleUpClick);
        DownArrow.onClick.AddListener(HandleDownClick);
        LeftArrow.onClick.AddListener(HandleLeftClick);
        RightArrow.onClick.AddListener(HandleRightClick);
        RollLeftArrow.onClick.AddListener(HandleRollLeftClick);
        RollRightArrow.onClick.AddListener(HandleRollRightClick);

        // Applies the initial state, so only the arrows allowed for Middle and Face show.
        HandleStateChanged();
    }

    void OnDestroy()
    {
        OnUp = null;
        OnDown = null;
        OnLeft = null;
        OnRight = null;
        OnRollLeft = null;
        OnRollRight = null;

        UpArrow.onClick.RemoveListener(HandleUpClick);
        DownArrow.onClick.RemoveListener(HandleDownClick);
        LeftArrow.onClick.RemoveListener(HandleLeftClick);
        RightArrow.onClick.RemoveListener(HandleRightClick);
        RollLeftArrow.onClick.RemoveListener(HandleRollLeftClick);
        RollRightArrow.onClick.RemoveListener(HandleRollRightClick);
    }

    void OnEnable()
    {
        if (PlayerSettingsManager.Instance.PlayerSettings.ShowRotationUI)
        {
            UpArrow.gameObject.SetActive(true);
            DownArrow.gameObject.SetActive(true);
            LeftArrow.gameObject.SetActive(true);
            RightArrow.gameObject.SetActive(true);
            RollLeftArrow.gameObject.SetActive(false);
            RollRightArrow.gameObject.SetActive(false);
            // The SetActive calls above are overridden by HandleStateChanged at the end, which
            // runs unconditionally because the two handlers only call it when a state changes.
            HandlePitchChanged(KTInputManager.Instance.SelectableManager.GetHeldObjectTiltEulerAngles().x);
            HandleYawChanged(KTInputManager.Instance.SelectableManager.GetZSpin());
            HandleStateChanged();
        }
        else
        {
            UpArrow.gameObject.SetActive(false);
            DownArrow.gameObject.SetActive(false);
            LeftArrow.gameObject.SetActive(false);
            RightArrow.gameObject.SetActive(false);
            RollLeftArrow.gameObject.SetActive(false);
            RollRightArrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each of the six ButtonPositions is read, so none may be null; only dirty entries are
    /// applied, so passing the same object again leaves the buttons untouched until a new position
    /// is stored.
    /// </summary>
    public void SetButtonPositions(RotationButtonPositions data)
    {
        if (data.Up.IsDirty)
        {
            UpdateButtonPosition(UpArrow, data.Up);
        }

        if (data.Down.IsDirty)
        {
            UpdateButtonPosition(DownArrow, data.Down);
        }

        if (data.Left.IsDirty)
        {
            UpdateButtonPosition(LeftArrow, data.Left);
        }

        if (data.Right.IsDirty)
        {
            UpdateButtonPosition(RightArrow, data.Right);
        }

        if (data.RollLeft.IsDirty)
        {
            UpdateButtonPosition(RollLeftArrow, data.RollLeft);
        }

        if (data.RollRight.IsDirty)
        {
            UpdateButtonPosition(RollRightArrow, data.RollRight);
        }
    }

    void UpdateButtonPosition(Button button, ButtonPosition data)
    {
        // Clearing the flag on the shared ButtonPosition means later calls with the same data skip
        // this button.
        data.IsDirty = false;
        button.GetComponent<RectTransform>().anchoredPosition = data.Position;
    }

    public void HandlePitchChanged(float pitch)
    {
        // Updates are dropped while hidden; OnEnable recomputes the state when the panel shows
        // again.
        if (isFadingOrFadedOut)
        {
            return;
        }
        var newState = PitchState.Middle;
        if (pitch > PITCH_STATE_THRESHOLD)
        {
            // Which extreme maps to Top depends on the face the hold started on: pitch 70 gives
            // Top when StartedOnBackFace is true and Bottom otherwise, and pitch -70 gives the
            // reverse.
            newState = KTInputManager.Instance.SelectableManager.StartedOnBackFace() ? PitchState.Top : PitchState.Bottom;
        }
        else if (pitch < -PITCH_STATE_THRESHOLD)
        {
            newState = KTInputManager.Instance.SelectableManager.StartedOnBackFace() ? PitchState.Bottom : PitchState.Top;
        }

        if (mPitchState != newState)
        {
            mPitchState = newState;
            HandleStateChanged();
        }
    }

    public void HandleYawChanged(float yaw)
    {
        if (isFadingOrFadedOut)
        {
            return;
        }

        var wasSide = (mYawState == YawState.Side);

        // Side means within 10 degrees of 90 or 270: yaw 85 gives Side, while yaw 100 gives Face
        // because 100 minus 90 is not below 10.
        if (Mathf.Abs(yaw - 90) < 10 || Mathf.Abs(yaw - 270) < 10)
        {
            mYawState = YawState.Side;
        }
        else
        {
            mYawState = YawState.Face;
        }

        // Compares with the state before this call, so the arrows are refreshed only on a switch
        // between Face and Side.
        if (mYawState != (wasSide ? YawState.Side : YawState.Face))
        {
            HandleStateChanged();
        }
    }

    void HandleStateChanged()
    {
        if (PlayerSettingsManager.Instance.PlayerSettings.ShowRotationUI)
        {
            // Up hides when tipped to Bottom, Down hides when tipped to Top, and both hide while a
            // side is shown; left and right show only at Middle, and the roll pair only away from
            // it. For example, Top with Face shows Down, RollLeft and RollRight.
            UpArrow.gameObject.SetActive(mPitchState != PitchState.Bottom && !(mYawState == YawState.Side));
            DownArrow.gameObject.SetActive(mPitchState != PitchState.Top && !(mYawState == YawState.Side));
            LeftArrow.gameObject.SetActive(mPitchState == PitchState.Middle);
            RightArrow.gameObject.SetActive(mPitchState == PitchState.Middle);
            RollLeftArrow.gameObject.SetActive(mPitchState != PitchState.Middle);
            RollRightArrow.gameObject.SetActive(mPitchState != PitchState.Middle);
        }
        else
        {
            UpArrow.gameObject.SetActive(false);
            DownArrow.gameObject.SetActive(false);
            LeftArrow.gameObject.SetActive(false);
            RightArrow.gameObject.SetActive(false);
            RollLeftArrow.gameObject.SetActive(false);
            RollRightArrow.gameObject.SetActive(false);
        }
    }

    void HandleUpClick()
    {
        if (OnUp != null)
        {
            // The tick sound plays only when a handler is subscribed.
            MasterAudio.PlaySoundAndForget("selectiontick");
            OnUp();
        }
    }

    void HandleDownClick()
    {
        if (OnDown != null)
        {
            MasterAudio.PlaySoundAndForget("selectiontick");
            OnDown();
        }
    }

    void HandleLeftClick()
    {
        // Both events must be subscribed, because either one may be raised depending on the pitch
        // state.
        if (OnLeft != null && OnRight != null)
        {
            MasterAudio.PlaySoundAndForget("selectiontick");
            var isBottom = (mPitchState == PitchState.Bottom);
            // Only Bottom mirrors the direction.
            if (isBottom)
            {
                OnRight();
            }
            else
            {
                OnLeft();
            }
        }
    }

    void HandleRightClick()
    {
        if (OnRight != null && OnLeft != null)
        {
            MasterAudio.PlaySoundAndForget("selectiontick");
            var isBottom = (mPitchState == PitchState.Bottom);
            // Same mirroring as HandleLeftClick: at Bottom a right click raises OnLeft.
            if (isBottom)
            {
                OnLeft();
            }
            else
            {
                OnRight();
            }
        }
    }

    void HandleRollLeftClick()
    {
        if (OnRollLeft != null && OnRollRight != null)
        {
            MasterAudio.PlaySoundAndForget("selectiontick");
            var isBottom = (mPitchState == PitchState.Bottom);
            // Roll clicks are swapped at Bottom as well, so RollLeft raises OnRollRight there.
            if (isBottom)
            {
                OnRollRight();
            }
            else
            {
                OnRollLeft();
            }
        }
    }

    void HandleRollRightClick()
    {
        if (OnRollRight != null && OnRollLeft != null)
        {
            MasterAudio.PlaySoundAndForget("selectiontick");
            var isBottom = (mPitchState == PitchState.Bottom);
            if (isBottom)
            {
                OnRollLeft();
            }
            else
            {
                OnRollRight();
            }
        }
    }
}
