/*
 * Drives the alpha of a VertexColor. Flash sets it to 1 and restarts the clock, Update holds it
 * for HoldTime seconds and then lowers it linearly to 0 over FadeTime, and Cancel zeroes it at
 * once. Pause freezes the clock.
 */
using UnityEngine;

/// <summary>
/// Flashes the vertex colour to full alpha, holds it, then fades it out.
/// </summary>
[RequireComponent(typeof(VertexColor))]
public class FlashAndFadeVertAlpha : MonoBehaviour
{
	public float HoldTime = 0.25f;

	public float FadeTime = 0.75f;

	protected VertexColor vertexColor;

	protected float elapsed;

	protected bool flashing;

	protected bool paused;

	protected void Awake()
	{
		vertexColor = GetComponent<VertexColor>();
		SetAlpha(0f);
	}

	public void Flash()
	{
		elapsed = 0f;
		flashing = true;
		SetAlpha(1f);
	}

	public void Cancel()
	{
		flashing = false;
		SetAlpha(0f);
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	protected void Update()
	{
		if (!flashing || paused)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed <= HoldTime)
		{
			return;
		}
		// For example, with HoldTime 0.25 and FadeTime 0.75, an elapsed time of 0.625 gives t 0.5
		// and alpha 0.5.
		float t = (FadeTime > 0f) ? Mathf.Clamp01((elapsed - HoldTime) / FadeTime) : 1f;
		SetAlpha(1f - t);
		if (t >= 1f)
		{
			flashing = false;
		}
	}

	protected void SetAlpha(float alpha)
	{
		Color color = vertexColor.VertColor;
		color.a = alpha;
		vertexColor.VertColor = color;
	}
}
