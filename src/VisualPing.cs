/*
 * Plays a one-shot ping. The renderer is shown, the object scales from zero to MaxScale, and its
 * vertex color fades from opaque white to transparent. Both tweens share a completion counter.
 * After the second tween finishes, the renderer is hidden and the playing state is cleared. Ping
 * calls made while a ping is playing are ignored.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(VertexColor))]
public class VisualPing : MonoBehaviour
{
	public UnityEngine.Vector3 MaxScale;
	public float ScaleDuration;
	public float ScaleDelay;
	public LeanTweenType ScaleTweenType;
	public float FadeDuration;
	public float FadeDelay;
	public LeanTweenType FadeTweenType;
	protected VertexColor vertexColour;
	protected LTDescr scaleAnim;
	protected LTDescr fadeAnim;
	protected bool isPlaying;

	protected void Awake()
	{
		this.vertexColour = base.GetComponent<VertexColor>();
		// The renderer stays hidden until Ping runs.
		base.GetComponent<Renderer>().enabled = false;
	}

	public void Ping(float baseDelay)
	{
		if (this.isPlaying)
		{
			return;
		}
		this.isPlaying = true;
		// The first tween to finish brings the count to 1. The second reaches 2 and ends the ping.
		const int totalAnimationCount = 2;
		int animationCompleteCount = 0;
		Action callback = delegate()
		{
			animationCompleteCount++;
			if (animationCompleteCount >= totalAnimationCount)
			{
				GetComponent<Renderer>().enabled = false;
				this.scaleAnim = null;
				this.fadeAnim = null;
				this.isPlaying = false;
			}
		};
		base.GetComponent<Renderer>().enabled = true;
		base.transform.localScale = UnityEngine.Vector3.zero;
		// baseDelay is added to each tween's own delay, so callers can offset the whole ping.
		this.scaleAnim = LeanTween.scale(base.gameObject, this.MaxScale, this.ScaleDuration).setDelay(baseDelay + this.ScaleDelay).setEase(this.ScaleTweenType).setOnComplete(callback);
		this.vertexColour.VertColor = Color.white;
		this.fadeAnim = LeanTween.value(base.gameObject, Color.white, new Color(1f, 1f, 1f, 0f), this.FadeDuration).setDelay(baseDelay + this.FadeDelay).setEase(this.FadeTweenType).setOnComplete(callback).setOnUpdateColor(delegate(Color newColour)
		{
			this.vertexColour.VertColor = newColour;
		});
	}
}
