/*
 * Slides this object between StartPoint and EndPoint so its position follows the Morse module's
 * current frequency. Each frame it moves at a capped rate rather than jumping to the new spot.
 */
using UnityEngine;

public class FreqMarker : MonoBehaviour
{
	public MorseCodeComponent MorseComponent;

	public Transform StartPoint;
	public Transform EndPoint;

	public int StartFreq = 500;
	public int EndFreq = 600;

	public float Speed = 0.25f;

	protected float currentValue;

	void Awake ()
	{
		transform.localPosition = StartPoint.localPosition;
		currentValue = 0.0f;
	}

	void Update ()
	{
		// Maps the frequency onto 0..1 between StartFreq and EndFreq. With the defaults, 550 gives
		// (550-500)/100 = 0.5.
		float targetValue = (float) (MorseComponent.CurrentFrequency - StartFreq) / (EndFreq - StartFreq);

		if (targetValue != currentValue)
		{
			float oldValue = currentValue;
			float moveRate = (targetValue > currentValue) ? Speed : -Speed;
			currentValue += moveRate * Time.deltaTime;

			// If this step crossed the target (the sign of current minus target flipped), snap to
			// the target so the marker does not overshoot and oscillate around it.
			if (((currentValue - targetValue) > 0f && (oldValue - targetValue) <= 0f) ||
				((currentValue - targetValue) <= 0f && (oldValue - targetValue) > 0f))
			{
				currentValue = targetValue;
			}

			transform.localPosition = Vector3.Lerp (StartPoint.localPosition, EndPoint.localPosition, currentValue);
		}
	}
}
