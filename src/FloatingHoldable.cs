/*
 * Moves a holdable object between its resting pose and a point in front of the player's holdable
 * target. Focus tweens a hidden helper transform toward that point, and FixedUpdate copies the
 * helper onto the rigidbody while the object is Held or ReturningToPosition, adding a camera
 * pushback, the control rotation and a punch tilt. LetGo tweens the helper back to the spawn pose
 * and then snaps the body there and sets Idle. Under motion controls, OnMotionHeld attaches the
 * object to a controller with a FixedJoint, and an idle object that drifts too far from its spawn
 * is reset after a delay.
 */
using Assets.Scripts.Input;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class FloatingHoldable : MonoBehaviour
{
    public static ILog logger = LogManager.GetLogger("Input");

    public HoldableTarget HoldableTarget;

    public enum HoldStateEnum { Held, ReturningToPosition, Idle };

    public Vector3 OrigPosition
    {
        get { return origPosition; }
        set { origPosition = value; }
    }

    public Quaternion OrigRotation
    {
        get { return origRotation; }
        set { origRotation = value; }
    }

    /// <summary>
    /// In Held, FixedUpdate follows the helper with pushback and control rotation. In
    /// ReturningToPosition it copies the helper's pose. In Idle it only checks auto reset.
    /// </summary>
    public HoldStateEnum HoldState { get; protected set; }

    public Quaternion BaseRotation = Quaternion.identity;
    /// <summary>
    /// Smoothed distance by which the object is pushed along the target's forward axis while the
    /// nearest collider corner is closer than MinimumDistance.
    /// </summary>
    protected float currentPushbackAmount = 0;

    public float FocusDistance = 0.63f;
    protected float MinimumDistance = 0.4f;

    [Tooltip("Whether this object can be manually rotated by user input.")]
    public bool CanBeRotated = false;

    [Tooltip("Used when focusing and defocusing a module, etc. rather than picking up and putting down an object.")]
    public float FocusTime = 0.2f;
    [Tooltip("Used when picking up an object rather than focusing on a module, etc.")]
    public float PickupTime = 0.3f;
    [Tooltip("Used when putting down an object rather than defocusing on a module, etc.")]
    public float ReturnToPositionTime = 0.3f;

    public bool RestrictRotation = true;

    /// <summary>
    /// Hidden helper object that all focus and return tweens animate; the rigidbody follows it.
    /// Initialize creates it and OnDestroy destroys it.
    /// </summary>
    protected Transform tempTweenTransform;

    [NonSerialized]
    public float punchAmount = 0f;
    protected Vector3 punchAxis;

    /// <summary>
    /// Saved by Pause and restored by Resume.
    /// </summary>
    protected HoldStateEnum pausedHoldState = HoldStateEnum.Idle;

    [Tooltip("Enable automatic reset of object when too far from spawn for too long")]
    public bool AutoReset = true;
    [NonSerialized]
    public float autoResetDelay = 5f;
    /// <summary>
    /// Idle objects farther than 2 units from spawn in total, or 0.5 units vertically, start the
    /// auto reset timer.
    /// </summary>
    protected float autoResetTotalDistance = 2f;
    protected float autoResetVerticalDistance = 0.5f;

    public FaceEnum ActiveFace = FaceEnum.Front;
    [Tooltip("If only one face is provided it will be ignored. Set this array only if there is more than one face. Only one FaceSelectable should be provided for each face.")]
    public FaceSelectable[] Faces;

    protected Vector3 origPosition;
    protected Quaternion origRotation;

    protected Vector3 targetRestPosition;
    protected Quaternion targetRestRotation;

    /// <summary>
    /// Last pushback offset added in FixedUpdate; Focus subtracts it so the helper starts from the
    /// unpushed position.
    /// </summary>
    protected Vector3 currentPushbackVector;

    [FormerlySerializedAs("MainCollider")]
    public BoxCollider DistanceCollider;
    /// <summary>
    /// Filled on the first GetDistanceFromCamera call and then reused, so later changes to the
    /// collider's size or scale are not picked up.
    /// </summary>
    protected Vector3[] distanceColliderCorners;

    public Action OnHold;
    public Action OnHoldComplete;
    public Action OnLetGo;
    public Action OnLetGoComplete;
    public Action OnReset;
    public Action OnFocusSelf;
    public Action OnFocusSelfComplete;
    public Action<GameObject> OnFocusChild;
    public Action<GameObject> OnFocusChildComplete;

    protected float currentOffset;

    protected bool isTweening;
    protected LTDescr punchTween;

    protected Quaternion tweenStartRotation;
    protected Quaternion tweenEndRotation;

    protected Rigidbody cachedRigidbody;

    public string HoldSound;
    public string LetGoSound;

    public bool IgnoreMotionControls = false;

    /// <summary>
    /// Limits from the caller of OnMotionHeld, written to the joint once
    /// infiniteBreakForceTimeRemaining has run out.
    /// </summary>
    protected float breakForce;
    protected float breakTorque;
    protected float infiniteBreakForceTimeRemaining;

    /// <summary>
    /// Non-null while a reset is pending, which keeps HandleAutoReset from starting a second one.
    /// </summary>
    protected Coroutine autoResetCoroutine;

    protected virtual void Awake()
    {
        cachedRigidbody = GetComponent<Rigidbody>();

        Initialize();
    }

    void OnDestroy()
    {
        OnHold = null;
        OnHoldComplete = null;
        OnLetGo = null;
        OnLetGoComplete = null;
        OnReset = null;
        OnFocusSelf = null;
        OnFocusSelfComplete = null;
        OnFocusChild = null;
        OnFocusChildComplete = null;

        // Cancel the helper's tweens before destroying it so that no completion callback reaches
        // this component after destruction.
        LeanTween.cancel(tempTweenTransform.gameObject);
        Destroy(tempTweenTransform.gameObject);
    }

    public void Initialize()
    {
        // The pose at this moment becomes the spawn pose used by LetGo, Reset and auto reset. Each
        // call creates a new helper object.
        HoldState = HoldStateEnum.Idle;

        origPosition = transform.position;
        origRotation = transform.rotation;

        if (HoldableTarget == null && SceneManager.Instance != null)
        {
            HoldableTarget = SceneManager.Instance.PlayerController.FloatingHoldableTargetTransform;
        }

        var holder = new GameObject("tempTweenHolder");
        holder.hideFlags = HideFlags.HideAndDontSave;
        tempTweenTransform = holder.transform;
    }

    protected void FixedUpdate()
    {
        switch (HoldState)
        {
            case HoldStateEnum.Held:
                Vector3 targetPosition = tempTweenTransform.position;
                float distanceFromCamera = GetDistanceFromCamera();
                // Pushback applies only when the nearest corner is within MinimumDistance and the
                // input manager allows it; otherwise the amount eases back to zero.
                if (distanceFromCamera < MinimumDistance && KTInputManager.Instance.ShouldPushFloatingHoldablesBackFromCamera())
                {
                    // With a 0.02 s step the Lerp factor is 0.4, so each step closes 40% of the
                    // gap. At a distance of 0.3 the goal is 0.1, and starting from 0 the amount
                    // becomes 0.04.
                    currentPushbackAmount = Mathf.Lerp(currentPushbackAmount, MinimumDistance - distanceFromCamera, Time.fixedDeltaTime * 20f);
                }
                else
                {
                    currentPushbackAmount = Mathf.Lerp(currentPushbackAmount, 0f, Time.fixedDeltaTime * 20f);
                }
                currentPushbackVector = HoldableTarget.transform.forward * currentPushbackAmount;
                targetPosition += currentPushbackVector;

                // While held, the rotation comes from the input manager's control rotation and not
                // from the helper, with the punch tilt applied on top.
                Quaternion targetRotation = Quaternion.AngleAxis(punchAmount, punchAxis) * KTInputManager.Instance.GetControlRotation();

                // The rigidbody is written only when the value differs from its current pose.
                if (cachedRigidbody.position != targetPosition)
                {
                    cachedRigidbody.position = targetPosition;
                }

                if (cachedRigidbody.rotation != targetRotation)
                {
                    cachedRigidbody.rotation = targetRotation;
                }
                break;
            case HoldStateEnum.ReturningToPosition:
                // The helper's rotation here comes from the slerp tween started in LetGo.
                cachedRigidbody.position = tempTweenTransform.position;
                cachedRigidbody.rotation = tempTweenTransform.rotation;
                break;
            case HoldStateEnum.Idle:
                HandleAutoReset();
                break;
        }

        // For 0.3 s after OnMotionHeld the joint keeps its high starting limits. After that, every
        // FixedUpdate writes the caller's limits to any FixedJoint, whatever the hold state.
        if (infiniteBreakForceTimeRemaining > 0)
        {
            infiniteBreakForceTimeRemaining -= Time.fixedDeltaTime;
        }
        else
        {
            FixedJoint joint = GetComponent<FixedJoint>();
            if (joint != null)
            {
                joint.breakForce = breakForce;
                joint.breakTorque = breakTorque;
            }
        }
    }

    protected void HandleAutoReset()
    {
        // Runs only with AutoReset on and in motion control mode. A pending reset is cancelled
        // while a joint holds the object. Otherwise one timer starts when the object is past a
        // threshold; for example, resting 0.6 below spawn exceeds the 0.5 vertical limit.
        if (AutoReset && KTInputManager.Instance.IsMotionControlMode())
        {
            FixedJoint joint = GetComponent<FixedJoint>();
            if (joint != null)
            {
                if (autoResetCoroutine != null)
                {
                    StopCoroutine(autoResetCoroutine);
                    autoResetCoroutine = null;
                }
            }
            else if (autoResetCoroutine == null)
            {
                Vector3 distance = transform.position - origPosition;
                float verticalDistance = Mathf.Abs(distance.y);
                float totalDistance = distance.magnitude;

                if (verticalDistance > autoResetVerticalDistance || totalDistance > autoResetTotalDistance)
                {
                    autoResetCoroutine = StartCoroutine(AutoResetRoutine());
                }
            }
        }
    }

    protected IEnumerator AutoResetRoutine()
    {
        // After autoResetDelay seconds, Reset runs without checking the distance again.
        yield return new WaitForSeconds(autoResetDelay);
        Reset();
    }

    public void Defocus(bool rotateBaseObject, bool rotateControls)
    {
        // Focuses the whole object, using its own transform as the target.
        Focus(transform, FocusDistance, rotateBaseObject, rotateControls, FocusTime);
    }

    public void Focus(Transform t, float focusDistance, bool rotateControls)
    {
        Focus(t, focusDistance, true, rotateControls, FocusTime);
    }

    public void Focus(Transform t, float focusDistance, bool rotateBaseObject, bool rotateControls, float time)
    {
        logger.DebugFormat("Focus on {0}, distance {1}, forceRotation {2}, time {3}", t.name, focusDistance, rotateControls, time);

        Quaternion focusedFaceRotation = Quaternion.identity;
        // Front turns the target's rotation by -90° about its right axis, and Rear adds 180° about
        // its forward axis. Any other face leaves identity, so only BaseRotation is applied.
        switch (ActiveFace)
        {
            case FaceEnum.Front:
                focusedFaceRotation = Quaternion.AngleAxis(-90, HoldableTarget.transform.right) * HoldableTarget.transform.rotation;
                break;
            case FaceEnum.Rear:
                focusedFaceRotation = Quaternion.AngleAxis(-90, HoldableTarget.transform.right) * Quaternion.AngleAxis(180, HoldableTarget.transform.forward) * HoldableTarget.transform.rotation;
                break;
        }

        focusedFaceRotation = focusedFaceRotation * BaseRotation;

        if (rotateBaseObject)
        {
            KTInputManager.Instance.RotateBaseObject(transform.rotation, focusedFaceRotation, time);
        }
        if (rotateControls)
        {
            KTInputManager.Instance.RotateControlsToFocus(focusedFaceRotation, time);
        }

        Vector3 focusPosition = HoldableTarget.transform.position;
        // Abs keeps the focus point in front of the target even if a negative distance is passed.
        focusPosition += HoldableTarget.transform.forward * Mathf.Abs(focusDistance);

        bool focusOnSelf = false;
        Vector3 focusOffset = Vector3.zero;
        // For a child, its localPosition is rotated into the focused orientation and scaled per
        // axis by its lossyScale. The result is subtracted from the focus point so that the child,
        // not the object's center, lands there. A child at (0.1, 0, 0) with scale 1 and identity
        // rotation shifts the object 0.1 along -x.
        if (t.gameObject != gameObject)
        {
            focusOffset = focusedFaceRotation * t.localPosition;
            focusOffset = new Vector3(focusOffset.x * t.lossyScale.x, focusOffset.y * t.lossyScale.y, focusOffset.z * t.lossyScale.z);

            focusOnSelf = false;
            if (OnFocusChild != null)
            {
                OnFocusChild(t.gameObject);
            }
        }
        else
        {
            focusOnSelf = true;
            if (OnFocusSelf != null)
            {
                OnFocusSelf();
            }
        }

        // Starting from the unpushed position keeps the pushback from being counted twice.
        // Cancelling clears any earlier focus or LetGo tweens on the helper.
        tempTweenTransform.position = transform.position - currentPushbackVector;
        LeanTween.cancel(tempTweenTransform.gameObject);

        // Only the position is tweened; while Held, the rotation comes from the controls.
        LeanTween.move(tempTweenTransform.gameObject, focusPosition - focusOffset, time).setEase(LeanTweenType.easeInOutSine).setOnComplete(OnFocusTweenComplete).setOnCompleteParam(t.gameObject);
    }

    void OnFocusTweenComplete(object focusedObject)
    {
        // OnHoldComplete fires after every focus tween, including defocus and child focus. The
        // self or child callback follows, chosen by the object passed as the completion parameter.
        if (OnHoldComplete != null)
        {
            OnHoldComplete();
        }

        if ((GameObject)focusedObject == gameObject)
        {
            if (OnFocusSelfComplete != null)
            {
                OnFocusSelfComplete();
            }
        }
        else
        {
            if (OnFocusChildComplete != null)
            {
                OnFocusChildComplete((GameObject)focusedObject);
            }
        }
    }

    [ContextMenu("Hold")]
    public void Hold()
    {
        logger.DebugFormat("FloatingHoldable Hold: {0}", gameObject.name);
        // Uses PickupTime and rotates the base object but not the controls. The state becomes Held
        // after the tween starts.
        Focus(transform, FocusDistance, true, false, PickupTime);

        HoldState = HoldStateEnum.Held;

        if (OnHold != null)
        {
            OnHold();
        }
    }

    protected void OnLetGoTweenComplete()
    {
        // The body is snapped to the exact rest pose because the eased rotation tween runs
        // separately from this move tween.
        cachedRigidbody.position = targetRestPosition;
        cachedRigidbody.rotation = targetRestRotation;
        HoldState = HoldStateEnum.Idle;

        if (OnLetGoComplete != null)
        {
            OnLetGoComplete();
        }

        // The sound plays only for a non-empty name while the object is active in the hierarchy.
        if (LetGoSound != null && LetGoSound != string.Empty && gameObject.activeInHierarchy)
        {
            MasterAudio.PlaySound3DAtTransform(LetGoSound, transform, 1f);
        }
    }

    [ContextMenu("LetGo")]
    public void LetGo()
    {
        logger.DebugFormat("LetGo: {0}", gameObject.name);

        HoldState = HoldStateEnum.ReturningToPosition;

        targetRestPosition = origPosition;

        // With the Rear face active, the rest rotation is the spawn rotation turned 180° about
        // world forward.
        switch (ActiveFace)
        {
            case FaceEnum.Front:
                targetRestRotation = origRotation;
                break;
            case FaceEnum.Rear:
                targetRestRotation = Quaternion.AngleAxis(180, Vector3.forward) * origRotation;
                break;
        }

        tempTweenTransform.position = transform.position;
        tempTweenTransform.rotation = transform.rotation;

        LeanTween.cancel(tempTweenTransform.gameObject);
        // The move and rotation tweens share ReturnToPositionTime, and only the move tween's
        // completion ends the return.
        LeanTween.move(tempTweenTransform.gameObject, targetRestPosition, ReturnToPositionTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(OnLetGoTweenComplete);

        tweenStartRotation = tempTweenTransform.rotation;
        tweenEndRotation = targetRestRotation;

        // A 0..1 value tween drives the slerp between the rotations captured just above.
        LeanTween.value(tempTweenTransform.gameObject, UpdateRotationSlerp, 0f, 1f, ReturnToPositionTime).setEase(LeanTweenType.easeInOutSine);

        if (OnLetGo != null)
        {
            OnLetGo();
        }
    }

    protected void UpdateRotationSlerp(float val)
    {
        tempTweenTransform.transform.rotation = Quaternion.Slerp(tweenStartRotation, tweenEndRotation, val);
    }



    /// <summary>
    /// The punch axis is the cross product of the direction from center to contact with the
    /// object's up vector, flipped for the Front face. A running punch is cancelled so that only
    /// one tween writes punchAmount, and the punch ease swings the angle out to the amplitude and
    /// back.
    /// </summary>
    public void AddInteractionPunch(Vector3 pointOfContact, float punchAmplitude, float punchDuration, float punchOscillationPeriod)
    {
        Vector3 objectCenter = transform.position;
        Vector3 pushDirection = (pointOfContact - objectCenter);
        pushDirection.Normalize();
        punchAxis = Vector3.Cross(pushDirection, transform.up);
        if (ActiveFace == FaceEnum.Front)
        {
            punchAxis = -punchAxis;
        }

        if (punchTween != null)
        {
            punchTween.cancel();
        }

        punchTween = LeanTween.value(gameObject, OnPunchTweenUpdate, 0f, punchAmplitude, punchDuration).setEase(LeanTweenType.punch).setOnComplete(() =>
        {
            punchTween = null;
        });
    }

    protected void OnPunchTweenUpdate(float val)
    {
        punchAmount = val;
    }

    public Selectable GetFaceSelectable(FaceEnum face)
    {
        Selectable selectable = null;
        // Returns the first matching face's Selectable, or null if no face matches.
        for (int i = 0; i < Faces.Length; i++)
        {
            if (Faces[i].Face == face)
            {
                selectable = Faces[i].Selectable;
                break;
            }
        }

        return selectable;
    }

    protected float GetDistanceFromCamera()
    {
        // Returns the smallest distance, along the target's forward axis, from the camera point to
        // any of the eight box corners. It returns float.MaxValue when there is no collider, so no
        // pushback happens.
        float distanceFromCamera = float.MaxValue;
        if (DistanceCollider != null)
        {
            if (distanceColliderCorners == null)
            {
                Vector3 scaledSize = new Vector3(DistanceCollider.size.x * DistanceCollider.transform.lossyScale.x, DistanceCollider.size.y * DistanceCollider.transform.lossyScale.y, DistanceCollider.size.z * DistanceCollider.transform.lossyScale.z);

                distanceColliderCorners = new Vector3[8];
                // Each corner is the collider center plus the collider transform's localPosition
                // plus half of the lossyScale-scaled size, in every sign combination.
                distanceColliderCorners[0] = DistanceCollider.center + DistanceCollider.transform.localPosition + new Vector3(scaledSize.x / 2f, scaledSize.y / 2f, scaledSize.z / 2f);
                distanceColliderCorners[1] = DistanceCollider.center + DistanceCollider.transform.localPosition + new Vector3(scaledSize.x / 2f, scaledSize.y / 2f, -scaledSize.z / 2f);
                distanceColliderCorners[2] = DistanceCollider.center + DistanceCollider.transform.localPosition + new Vector3(scaledSize.x / 2f, -scaledSize.y / 2f, scaledSize.z / 2f);
                distanceColliderCorners[3] = DistanceCollider.center + DistanceCollider.transform.localPosition + new Vector3(scaledSize.x / 2f, -scaledSize.y / 2f, -scaledSize.z / 2f);
                distanceColliderCorners[4] = DistanceCollider.center + DistanceCollider.transform.localPosition + new Vector3(-scaledSize.x / 2f, scaledSize.y / 2f, scaledSize.z / 2f);
                distanceColliderCorners[5] = DistanceCollider.center + DistanceCollider.transform.localPosition + new Vector3(-scaledSize.x / 2f, scaledSize.y / 2f, -scaledSize.z / 2f);
                distanceColliderCorners[6] = DistanceCollider.center + DistanceCollider.transform.localPosition + new Vector3(-scaledSize.x / 2f, -scaledSize.y / 2f, scaledSize.z / 2f);
                distanceColliderCorners[7] = DistanceCollider.center + DistanceCollider.transform.localPosition + new Vector3(-scaledSize.x / 2f, -scaledSize.y / 2f, -scaledSize.z / 2f);
            }
            Vector3 cameraPosition = SceneManager.Instance.PlayerController.FloatingHoldableTargetTransform.transform.position;

            for (int i = 0; i < distanceColliderCorners.Length; i++)
            {
                // Corners are rotated by the collider's world rotation and placed relative to the
                // helper's position, not the body's.
                Vector3 pos = (DistanceCollider.transform.rotation * distanceColliderCorners[i]) + tempTweenTransform.position;
                float offset = Vector3.Dot(HoldableTarget.transform.forward, pos - cameraPosition);

                // The cast truncates toward zero to three decimals, so 0.39876 becomes 0.398 and
                // -0.1237 becomes -0.123.
                offset = (int)(offset * 1000f) / 1000f;

                if (offset < distanceFromCamera)
                {
                    distanceFromCamera = offset;
                }
            }
        }

        return distanceFromCamera;
    }

    public void Pause()
    {
        pausedHoldState = HoldState;

        // Setting Idle stops FixedUpdate from moving the body, and it also lets auto reset run
        // during the pause.
        HoldState = HoldStateEnum.Idle;
    }

    public void Resume()
    {
        HoldState = pausedHoldState;
        // Restores the saved state and moves the player camera back to this object's holdable
        // target.
        SceneManager.Instance.PlayerController.MoveCameraToHoldableTarget(HoldableTarget);
    }

    public void EnableMotionControls()
    {
        if (!IgnoreMotionControls)
        {
            // Switches the body to non-kinematic with gravity, unless IgnoreMotionControls is set.
            Rigidbody body = GetComponent<Rigidbody>();
            body.isKinematic = false;
            body.useGravity = true;
        }
    }

    public void DisableMotionControls()
    {
        if (!IgnoreMotionControls)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
        }
    }

    void OnJointBreak(float breakForce)
    {
        // Unity calls this when the FixedJoint breaks.
        ReleaseObjectAndDestroyJoint(true);
    }

    void ReleaseObjectAndDestroyJoint(bool jointBroke)
    {
        // Asks the KTTrackedController on the joint's connected body, if there is one, to release
        // the object, passing whether the joint broke.
        FixedJoint joint = GetComponent<FixedJoint>();
        if (joint != null)
        {
            Rigidbody connectedBody = joint.connectedBody;
            if (connectedBody.GetComponent<KTTrackedController>() != null)
            {
                connectedBody.GetComponent<KTTrackedController>().ForceReleaseObject(jointBroke);
            }
        }
    }

    public void OnMotionHeld(Rigidbody body, float breakForce, float breakTorque)
    {
        // An existing joint's controller is told to release before a new FixedJoint is added.
        FixedJoint joint = GetComponent<FixedJoint>();
        if (joint != null)
        {
            ReleaseObjectAndDestroyJoint(false);
        }

        joint = gameObject.AddComponent<FixedJoint>();
        // Zeroed velocities and a depenetration cap of 1 keep the object from jumping when it is
        // attached, and making it non-kinematic lets the joint move it.
        cachedRigidbody.velocity = Vector3.zero;
        cachedRigidbody.angularVelocity = Vector3.zero;
        cachedRigidbody.maxDepenetrationVelocity = 1f;
        cachedRigidbody.isKinematic = false;

        this.breakForce = breakForce;
        this.breakTorque = breakTorque;
        infiniteBreakForceTimeRemaining = 0.3f;

        // These high limits hold for the first 0.3 s, after which FixedUpdate applies the caller's
        // values.
        joint.breakForce = 12000f;
        joint.breakTorque = 10000f;

        joint.connectedBody = body;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (KTInputManager.Instance.IsMotionControlMode() && LetGoSound != null && LetGoSound != string.Empty)
        {
            // Plays only for collisions with objects on layer 19.
            if (collision.gameObject.layer == 19)
            {
                float collisionStrength = collision.relativeVelocity.magnitude;
                // Volume is the base-5 log of the impact speed, clamped to 0..1. A speed of 1
                // gives 0, 2.24 gives about 0.5, 5 or more gives 1, and speeds below 1 give 0.
                collisionStrength = Mathf.Clamp(Mathf.Log(collisionStrength, 5f), 0f, 1f);
                MasterAudio.PlaySound3DAtTransformAndForget(LetGoSound, transform, volumePercentage: collisionStrength, delaySoundTime: 0);
            }
        }
    }

    public void Reset()
    {
        // Releases any controller, snaps to spawn, clears motion and cancels helper tweens so that
        // no LetGo completion runs afterwards.
        ReleaseObjectAndDestroyJoint(true);

        transform.position = origPosition;
        transform.rotation = origRotation;

        if (cachedRigidbody != null)
        {
            cachedRigidbody.velocity = Vector3.zero;
            cachedRigidbody.angularVelocity = Vector3.zero;
        }

        LeanTween.cancel(tempTweenTransform.gameObject);

        if (punchTween != null)
        {
            punchTween.cancel();
            punchTween = null;
            punchAmount = 0f;
        }

        HoldState = HoldStateEnum.Idle;

        if (OnReset != null)
        {
            // OnReset fires first, then OnLetGo. The coroutine handle is cleared last because
            // Reset may be running from the auto reset coroutine itself.
            OnReset();
        }
        if (OnLetGo != null)
        {
            OnLetGo();
        }

        autoResetCoroutine = null;
    }
}
