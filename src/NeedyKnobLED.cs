/*
 * Drives a single LED on the knob module by toggling between a lit object and an unlit renderer.
 * To blink, it runs a coroutine that alternates the two every PanicBlinkRate seconds. At most one
 * blink coroutine is held in panicCoroutine, and SetPass and SetInactive stop it before setting a
 * steady state.
 */
using UnityEngine;
using System.Collections;

public class NeedyKnobLED : MonoBehaviour
{
	public float PanicBlinkRate;

	public Renderer InactiveLED;
	public GameObject PassLED;

	protected Coroutine panicCoroutine;

	protected enum LightType {
		Strike,
		Pass
	}

	protected void Awake ()
	{
		SetOff ();
	}

	public void SetStrike ()
	{
		SetOn (LightType.Strike);
	}

	[ContextMenu("SetPass")]
	public void SetPass ()
	{
		StopPanic ();
		SetOn (LightType.Pass);
	}

	[ContextMenu("PanicTest")]
	public void StartPanic ()
	{
		// Calling this while already blinking does nothing.
		if (panicCoroutine == null)
		{
			panicCoroutine = StartCoroutine (BlinkRoutine ());
		}
	}

	public void StopPanic ()
	{
		if (panicCoroutine != null)
		{
			StopCoroutine (panicCoroutine);
			// Cleared so a later StartPanic can start a fresh blink.
			panicCoroutine = null;
		}
	}

	protected IEnumerator BlinkRoutine ()
	{
		while (true)
		{
			SetOn (LightType.Strike);
			yield return new WaitForSeconds (PanicBlinkRate);
			SetOff ();
			yield return new WaitForSeconds (PanicBlinkRate);
		}
	}

	public void SetInactive ()
	{
		StopPanic ();
		SetOff ();
	}

	protected void SetOn (LightType type)
	{
		PassLED.gameObject.SetActive (true);
		InactiveLED.enabled = false;
	}

	protected void SetOff ()
	{
		PassLED.gameObject.SetActive (false);
		InactiveLED.enabled = true;
	}
}
