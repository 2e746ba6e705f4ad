/*
 * Turns pointer drags into smoothed yaw and pitch values for TouchControls, and settles them onto
 * snapped face angles once the drag ends. UpdateTouchRotation starts a drag if needed, turns
 * pointer movement into target changes scaled by RotateAmountModifier, and eases toward those
 * targets. SettleTouchRotation stops any drag, snaps the targets, and carries the unfinished part
 * in the settle remainders to the next frame. Starting a drag stops and disables InteractionHint,
 * and stopping one re-enables it.
 */
using UnityEngine;

public class TouchRotation
{
	public delegate void FreeRotatingCallback( bool freeRotating );

	protected bool freeRotating;
	public FreeRotatingCallback OnFreeRotate;

	protected TouchControls mouseControls;

	protected bool isRotating;
	protected float targetYaw;
	const float SNAP_PITCH       =  70f;
	const float SNAP_PITCH_NEG   = -80f;
	protected float targetPitch;
	protected Vector3 lastMousePosition;

	/// <summary>
	/// The angle still to travel while settling. It carries across frames and is replaced by
	/// AddSettleOffset.
	/// </summary>
	protected float settleYawRemaining;
	protected float settlePitchRemaining;

	protected static readonly float snapThreshold = 0.0001f;
	const float PITCH_FACE_SNAP_THRESHOLD = 63f;
    const float YAW_FACE_SNAP_THRESHOLD = 70f;

    public TouchRotation( TouchControls mouseControls )
    {
        this.mouseControls = mouseControls;
    }

	public bool FreeRotating
	{
		get { return freeRotating; }

		// Notifies OnFreeRotate on every assignment, even when the value is unchanged.
		protected set
		{
			freeRotating = value;
			if ( OnFreeRotate != null )
			{
				OnFreeRotate( value );
			}
		}
	}

    public void StartTouchRotation( Vector3 mousePosition, float startYaw, float startPitch )
    {
        // Restarting while a drag is active first adds the old target's gap to the settle
        // remainder.
        if ( isRotating )
        {
            StopTouchRotation(startYaw, startPitch);
        }

        isRotating = true;

        targetYaw = startYaw;
        targetPitch = startPitch;
        lastMousePosition = mousePosition;

        settleYawRemaining = 0;
        settlePitchRemaining = 0;

        //if we don't do this, you can move an object while you're scrolling, which keeps the hint on the screen
        InteractionHint.Instance.StopHint();
        InteractionHint.Instance.DisableHints();

        FreeRotating = true;
	}

	public void StopTouchRotation(float currentYaw, float currentPitch )
	{
		if(isRotating)
        {
		 	// Keeps the gap between target and current so that settling continues toward where the
		 	// drag was heading.
		 	settleYawRemaining += ( targetYaw - currentYaw );
            settlePitchRemaining += ( targetPitch - currentPitch );
            isRotating = false;
		}
        FreeRotating = false;
        InteractionHint.Instance.EnableHints();
    }

    public void AddSettleOffset(float yawOffset, float pitchOffset)
    {
		// Assigns rather than adds, so a second press before settling finishes replaces the first
		// one.
		settleYawRemaining = yawOffset;
		settlePitchRemaining = pitchOffset;
	}

	public void UpdateTouchRotation( Vector3 mousePosition, float currentYaw, float currentPitch,
									 bool reversePitch, float minYaw, float maxYaw, float minPitch, float maxPitch,
									 out float yaw, out float pitch, bool rightButtonHeld )
	{
		if ( !isRotating )
		{
			StartTouchRotation( mousePosition, currentYaw, currentPitch );
		}

		// Dividing by screen height makes rotation per finger distance the same at any resolution.
		// For example, a 108 px horizontal move on a 1080 px screen gives 0.1, which is multiplied
		// by RotateAmountModifier and subtracted from the yaw target.
		Vector3 mouseMovement = (mousePosition / Screen.height) - (lastMousePosition / Screen.height);

		targetYaw -= mouseControls.RotateAmountModifier * mouseMovement.x;
		targetPitch += mouseControls.RotateAmountModifier * mouseMovement.y * ( reversePitch ? -1 : 1 );

		targetYaw   = Mathf.Clamp( targetYaw  , minYaw  , maxYaw   );
		yaw = Smooth( currentYaw , targetYaw   );
		yaw = Mathf.Clamp( yaw  , minYaw  , maxYaw   );

		targetPitch = Mathf.Clamp( targetPitch, minPitch, maxPitch );
		pitch = Smooth( currentPitch  , targetPitch );
		pitch = Mathf.Clamp( pitch, minPitch, maxPitch );
		
		// Wraps by one turn and shifts the target by the same amount, so the next Smooth does not
		// swing back the long way.
		if ( yaw > 360f )
		{
			yaw -= 360f;
			targetYaw -= 360f;
		}
		else if ( yaw < 0 )
		{
			yaw += 360f;
			targetYaw += 360f;
		}

		lastMousePosition = mousePosition;
	}

	public void SettleTouchRotation( float currentYaw, float currentPitch,
									 bool reversePitch, float minYaw, float maxYaw, float minPitch, float maxPitch,
									 out float yaw, out float pitch )
	{
		if ( isRotating )
		{
			StopTouchRotation(currentYaw, currentPitch);
		}

		targetYaw = currentYaw + settleYawRemaining;
		targetPitch = currentPitch + settlePitchRemaining;

        // Yaw snaps to the nearest multiple of 180 unless it is 70 or more away, in which case it
        // goes to the 90 between. For example, 250 has remainder 70 and becomes 270, while 240 has
        // remainder 60 and becomes 180.
        float nearestMultiple180 = Mathf.Round(targetYaw / 180) * 180;
        float floatRemainder = targetYaw - nearestMultiple180;
        targetYaw = nearestMultiple180 + (Mathf.Abs(floatRemainder) < YAW_FACE_SNAP_THRESHOLD ? 0 : 90 * Mathf.Sign(floatRemainder));

        // snap to face on smaller pitch inputs
        if (Mathf.Abs(targetPitch) < PITCH_FACE_SNAP_THRESHOLD)
		{
			targetPitch = 0f;
		}
		// default pitch snapping is SNAP_PITCH (70 deg) and SNAP_PITCH_NEG(-80 deg)
		else 
		{
			// Reversed pitch mirrors the snap angles to -70 and 80.
			if (reversePitch)
			{
				if (targetPitch < 0)
				{
					targetPitch = -70.0f;
				} else{
					targetPitch = 80.0f;
				}
			}
			else
			{
				if (targetPitch < 0)
				{
					targetPitch = SNAP_PITCH_NEG;
				}
				else
				{
					targetPitch = SNAP_PITCH;
				}
			}
		}

		targetYaw = Mathf.Clamp( targetYaw, minYaw, maxYaw );
		yaw = Smooth( currentYaw, targetYaw );
		// Whatever this frame's smoothing does not cover becomes next frame's remainder.
		settleYawRemaining = targetYaw - yaw;
		yaw = Mathf.Clamp( yaw, minYaw, maxYaw );

		targetPitch = Mathf.Clamp( targetPitch, minPitch, maxPitch );
		pitch = Smooth( currentPitch, targetPitch);
		settlePitchRemaining = targetPitch - pitch;
		pitch = Mathf.Clamp( pitch, minPitch, maxPitch );

		if ( yaw > 360f )
		{
			yaw -= 360f;
			targetYaw -= 360f;
		}
		else if ( yaw < 0 )
		{
			yaw += 360f;
			targetYaw += 360f;
		}
	}

	protected float Smooth( float currentValue, float targetValue )
	{
		// Lerps by RotateSmoothingSpeed times deltaTime, so a speed of 10 at 0.016 s covers 16
		// percent of the gap. Lerp clamps a factor above 1 to reach the target, and a result
		// within 0.0001 of the target snaps onto it.
		float newValue = Mathf.Lerp( currentValue, targetValue, mouseControls.RotateSmoothingSpeed * Time.deltaTime );

		if ( Mathf.Abs( targetValue - newValue ) < snapThreshold )
		{
			newValue = targetValue;
		}

		return newValue;
	}

	public bool IsRotating()
    {
		return isRotating;
	}
}
