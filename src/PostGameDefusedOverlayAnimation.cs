/*
 * Dims the scene after a defuse by fading greyscale and blur image effects onto the main camera
 * and then plays the defused overlay animation. DimScreenAndPlayAnimation starts a coroutine that
 * waits out an optional delay before turning the effects on. OnDisable cancels a pending delay and
 * switches the effects off again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class PostGameDefusedOverlayAnimation : MonoBehaviour
{
	public Animator DefusedAnimator;
	public RawImage NoPostProcessFade;

	/// <summary>
	/// Length in seconds of every fade tween started here.
	/// </summary>
	private float duration = 0.65f;

	private void OnDisable()
	{
		// Stops a routine still waiting out its delay, so the overlay cannot start after this
		// object is disabled.
		StopAllCoroutines();
		SetBackgroundFadeEffect(false);
	}

	public void DimScreenAndPlayAnimation(float delay)
	{
		StartCoroutine(PlayAnimationRoutine(delay));
	}

	protected IEnumerator PlayAnimationRoutine(float delay)
	{
		// A delay of zero or less skips the wait, so the effects and the animation start within
		// the call itself.
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}

		SetBackgroundFadeEffect(true);
		// Layer -1 plays the first state with this name on any layer, and normalized time 0
		// restarts the animation from its beginning on a repeat call.
		DefusedAnimator.Play("Defused_Overlay", -1, 0f);
	}

	private void SetBackgroundFadeEffect(bool on)
	{
		SetGreyscaleAndBlur(on);
	}

	private void SetGreyscaleAndBlur(bool on)
	{
		Camera camera = Camera.main;

		// greyscale effect
		Grayscale grayscaleEffect = camera.GetComponent<Grayscale>();
		// Effect components are added to the camera on first use, starting at amount 0 so the
		// tween fades them in from nothing.
		if (grayscaleEffect == null)
		{
			grayscaleEffect = camera.gameObject.AddComponent<Grayscale>();
			grayscaleEffect.shader = Shader.Find("Hidden/Grayscale Effect");
			grayscaleEffect.amount = 0f;
			grayscaleEffect.rampOffset = -0.06f;
		}
		grayscaleEffect.enabled = on;

		// blur effect
		BlurOptimized blurEffect = camera.GetComponent<BlurOptimized>();
		if (blurEffect == null)
		{
			blurEffect = camera.gameObject.AddComponent<BlurOptimized>();
			blurEffect.blurShader = Shader.Find("Hidden/FastBlur");
			blurEffect.amount = 0f;
			blurEffect.downsample = 1;
			blurEffect.blurSize = 3f;
			blurEffect.blurIterations = 2;
		}
		// Switching off only disables the components; their amounts keep the last tweened value
		// until the next fade restarts them from 0.
		blurEffect.enabled = on;

		// tween to the on state
		if (on)
		{
			// Greyscale rises from 0 to 0.88 and blur from 0 to 1 over duration, applied through
			// the two update callbacks below.
			LeanTween.value(this.gameObject, UpdateGrayscaleAmount, 0f, 0.88f, duration);
			LeanTween.value(this.gameObject, UpdateBlurAmount, 0f, 1f, duration);
		}
	}

	protected void UpdateGrayscaleAmount(float val)
	{
		Camera camera = Camera.main;
		// The component is looked up on Camera.main at every tween step, which relies on
		// SetGreyscaleAndBlur having added it.
		Grayscale grayscaleEffect = camera.GetComponent<Grayscale>();
		grayscaleEffect.amount = val;
	}

	protected void UpdateBlurAmount(float val)
	{
		Camera camera = Camera.main;
		BlurOptimized blurEffect = camera.GetComponent<BlurOptimized>();
		blurEffect.amount = val;
	}

	private void SetNoPostProcessEffect(bool on)
	{
		NoPostProcessFade.gameObject.SetActive(on);
		if (on)
		{
			// Alpha is reset to 0 before the tween, so the fade always starts from transparent and
			// rises to 0.32.
			UpdateNoPostProcessEffect(0f);
			LeanTween.value(this.gameObject, UpdateNoPostProcessEffect, 0f, 0.32f, duration);
		}
	}

	protected void UpdateNoPostProcessEffect(float val)
	{
		// Only alpha changes; the image keeps its colour channels.
		Color nextColor = NoPostProcessFade.color;
		nextColor.a = val;
		NoPostProcessFade.color = nextColor;
	}
}
