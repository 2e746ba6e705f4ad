using UnityEngine;

/// <summary>
/// The backing behind one digit of the verification screen: the current digit pulses between
/// MinOpacity and MaxOpacity, the others stay idle.
/// </summary>
[RequireComponent(typeof(VertexColor))]
public class VerificationDigitBacking : MonoBehaviour
{
	public enum AnimationState
	{
		Idle,
		FadeIn,
		FadeOut
	}

	public float MinOpacity = 0.2f;

	public float MaxOpacity = 1f;

	public float FadeTime = 0.5f;

	protected AnimationState animationState;

	protected bool paused;

	protected VertexColor vertexColor;

	protected VertexColor VertexColor
	{
		get
		{
			if (vertexColor == null)
			{
				vertexColor = GetComponent<VertexColor>();
			}
			return vertexColor;
		}
	}

	public float Opacity
	{
		get
		{
			return VertexColor.VertColor.a;
		}
		set
		{
			Color color = VertexColor.VertColor;
			color.a = value;
			VertexColor.VertColor = color;
		}
	}

	public void SetAnimation(AnimationState state)
	{
		animationState = state;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	/// <summary>
	/// FadeIn rises to MaxOpacity then turns to FadeOut, which falls to MinOpacity then turns back.
	/// </summary>
	protected void Update()
	{
		if (paused || animationState == AnimationState.Idle || FadeTime <= 0f)
		{
			return;
		}
		float step = (MaxOpacity - MinOpacity) * Time.deltaTime / FadeTime;
		if (animationState == AnimationState.FadeIn)
		{
			Opacity = Mathf.Min(MaxOpacity, Opacity + step);
			if (Opacity >= MaxOpacity)
			{
				animationState = AnimationState.FadeOut;
			}
		}
		else
		{
			Opacity = Mathf.Max(MinOpacity, Opacity - step);
			if (Opacity <= MinOpacity)
			{
				animationState = AnimationState.FadeIn;
			}
		}
	}
}
