// Stand-in for LeanTween's LTDescr: one tween (what it moves, from and to, duration, delay, ease and callbacks), advanced each frame by LeanTween.
using System;
using UnityEngine;

public class LTDescr
{
	internal enum TweenKind
	{
		Value,
		Move,
		MoveLocal,
		RotateLocal,
		Scale
	}

	private static int nextId;

	/// <summary>
	/// LeanTween's punch curve: overshoots to the target and settles back to the start.
	/// </summary>
	private static readonly float[] PUNCH_TIMES = { 0f, 0.112586f, 0.3120486f, 0.4316337f, 0.5524869f, 0.6549395f, 0.770987f, 0.8838775f, 1f };
	private static readonly float[] PUNCH_VALUES = { 0f, 0.9976035f, -0.1720615f, 0.07030682f, -0.03141804f, 0.003909959f, -0.009817753f, 0.001939224f, 0f };

	internal TweenKind kind;
	internal GameObject gameObject;
	internal Vector3 from;
	internal Vector3 to;
	internal Color fromColor;
	internal Color toColor;
	internal bool isColor;
	internal bool fromSet;
	internal float time;
	internal float passed;
	internal float delay;
	internal bool cancelled;
	internal LeanTweenType tweenType = LeanTweenType.linear;

	internal Action<float> onUpdateFloat;
	internal Action<Color> onUpdateColor;
	internal Action onComplete;
	internal Action<object> onCompleteObject;
	internal object onCompleteParam;

	public int id { get; private set; }

	internal LTDescr(TweenKind kind, GameObject gameObject, float time)
	{
		this.kind = kind;
		this.gameObject = gameObject;
		this.time = time;
		id = ++nextId;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		tweenType = easeType;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		onUpdateFloat = onUpdate;
		return this;
	}

	public LTDescr setOnUpdate(Action<Color> onUpdate)
	{
		onUpdateColor = onUpdate;
		return this;
	}

	public LTDescr setOnUpdateColor(Action<Color> onUpdate)
	{
		onUpdateColor = onUpdate;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnComplete(Action<object> onComplete)
	{
		onCompleteObject = onComplete;
		return this;
	}

	public LTDescr setOnCompleteParam(object onCompleteParam)
	{
		this.onCompleteParam = onCompleteParam;
		return this;
	}

	/// <summary>
	/// Stops the tween without calling its completion.
	/// </summary>
	public LTDescr cancel()
	{
		cancelled = true;
		return this;
	}

	/// <summary>
	/// Advances by deltaTime; returns true once the tween is finished (after its completion ran).
	/// </summary>
	internal bool Advance(float deltaTime)
	{
		if (cancelled)
		{
			return true;
		}
		if (gameObject == null)
		{
			return true;
		}
		if (delay > 0f)
		{
			delay -= deltaTime;
			if (delay > 0f)
			{
				return false;
			}
			deltaTime = -delay;
			delay = 0f;
		}
		if (!fromSet)
		{
			from = CurrentValue();
			fromSet = true;
		}
		passed += deltaTime;
		float ratio = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
		Apply(Ease(tweenType, ratio));
		if (ratio < 1f)
		{
			return false;
		}
		if (cancelled)
		{
			return true;
		}
		if (onComplete != null)
		{
			onComplete();
		}
		if (onCompleteObject != null)
		{
			onCompleteObject(onCompleteParam);
		}
		return true;
	}

	private Vector3 CurrentValue()
	{
		Transform transform = gameObject.transform;
		switch (kind)
		{
			case TweenKind.Move:
				return transform.position;
			case TweenKind.MoveLocal:
				return transform.localPosition;
			case TweenKind.RotateLocal:
				return transform.localEulerAngles;
			case TweenKind.Scale:
				return transform.localScale;
			default:
				return from;
		}
	}

	private void Apply(float eased)
	{
		if (kind == TweenKind.Value && isColor)
		{
			Color color = new Color(
				fromColor.r + (toColor.r - fromColor.r) * eased,
				fromColor.g + (toColor.g - fromColor.g) * eased,
				fromColor.b + (toColor.b - fromColor.b) * eased,
				fromColor.a + (toColor.a - fromColor.a) * eased);
			if (onUpdateColor != null)
			{
				onUpdateColor(color);
			}
			return;
		}
		Vector3 value = from + (to - from) * eased;
		Transform transform = gameObject.transform;
		switch (kind)
		{
			case TweenKind.Move:
				transform.position = value;
				break;
			case TweenKind.MoveLocal:
				transform.localPosition = value;
				break;
			case TweenKind.RotateLocal:
				transform.localEulerAngles = value;
				break;
			case TweenKind.Scale:
				transform.localScale = value;
				break;
		}
		if (onUpdateFloat != null)
		{
			onUpdateFloat(value.x);
		}
	}

	/// <summary>
	/// Eased progress for a ratio 0..1 (1 at the end, except punch, which returns to 0).
	/// </summary>
	internal static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return Out(EaseInQuad, t);
			case LeanTweenType.easeInOutQuad: return InOut(EaseInQuad, t);
			case LeanTweenType.easeInCubic: return t * t * t;
			case LeanTweenType.easeOutCubic: return Out(EaseInCubic, t);
			case LeanTweenType.easeInOutCubic: return InOut(EaseInCubic, t);
			case LeanTweenType.easeInQuart: return t * t * t * t;
			case LeanTweenType.easeOutQuart: return Out(EaseInQuart, t);
			case LeanTweenType.easeInOutQuart: return InOut(EaseInQuart, t);
			case LeanTweenType.easeInQuint: return t * t * t * t * t;
			case LeanTweenType.easeOutQuint: return Out(EaseInQuint, t);
			case LeanTweenType.easeInOutQuint: return InOut(EaseInQuint, t);
			case LeanTweenType.easeInSine: return EaseInSine(t);
			case LeanTweenType.easeOutSine: return Out(EaseInSine, t);
			case LeanTweenType.easeInOutSine: return InOut(EaseInSine, t);
			case LeanTweenType.easeInExpo: return EaseInExpo(t);
			case LeanTweenType.easeOutExpo: return Out(EaseInExpo, t);
			case LeanTweenType.easeInOutExpo: return InOut(EaseInExpo, t);
			case LeanTweenType.easeInCirc: return EaseInCirc(t);
			case LeanTweenType.easeOutCirc: return Out(EaseInCirc, t);
			case LeanTweenType.easeInOutCirc: return InOut(EaseInCirc, t);
			case LeanTweenType.easeInBounce: return 1f - EaseOutBounce(1f - t);
			case LeanTweenType.easeOutBounce: return EaseOutBounce(t);
			case LeanTweenType.easeInOutBounce: return InOut(x => 1f - EaseOutBounce(1f - x), t);
			case LeanTweenType.easeInBack: return EaseInBack(t);
			case LeanTweenType.easeOutBack: return Out(EaseInBack, t);
			case LeanTweenType.easeInOutBack: return InOut(EaseInBack, t);
			case LeanTweenType.easeInElastic: return EaseInElastic(t);
			case LeanTweenType.easeOutElastic: return Out(EaseInElastic, t);
			case LeanTweenType.easeInOutElastic: return InOut(EaseInElastic, t);
			case LeanTweenType.punch: return Punch(t);
			// easeSpring, easeShake and the other types without a case come out linear here, while
			// LeanTween gives spring and shake their own curves.
			default: return t;
		}
	}

	private static float Out(Func<float, float> easeIn, float t)
	{
		return 1f - easeIn(1f - t);
	}

	private static float InOut(Func<float, float> easeIn, float t)
	{
		return t < 0.5f ? easeIn(t * 2f) / 2f : 1f - easeIn((1f - t) * 2f) / 2f;
	}

	private static float EaseInQuad(float t) { return t * t; }
	private static float EaseInCubic(float t) { return t * t * t; }
	private static float EaseInQuart(float t) { return t * t * t * t; }
	private static float EaseInQuint(float t) { return t * t * t * t * t; }
	private static float EaseInSine(float t) { return 1f - Mathf.Cos(t * Mathf.PI / 2f); }
	private static float EaseInExpo(float t) { return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f)); }
	private static float EaseInCirc(float t) { return 1f - Mathf.Sqrt(1f - t * t); }
	private static float EaseInBack(float t) { return t * t * (2.70158f * t - 1.70158f); }

	private static float EaseInElastic(float t)
	{
		if (t <= 0f || t >= 1f)
		{
			return t;
		}
		return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * (2f * Mathf.PI) / 0.3f);
	}

	private static float EaseOutBounce(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	/// <summary>
	/// Interpolates in straight lines between the points, where LeanTween evaluates them as a Unity
	/// AnimationCurve that curves between keys; here t = 0.05 gives 0.9976035 × 0.05 / 0.112586 ≈
	/// 0.443.
	/// </summary>
	private static float Punch(float t)
	{
		for (int i = 1; i < PUNCH_TIMES.Length; i++)
		{
			if (t <= PUNCH_TIMES[i])
			{
				float segment = (t - PUNCH_TIMES[i - 1]) / (PUNCH_TIMES[i] - PUNCH_TIMES[i - 1]);
				return PUNCH_VALUES[i - 1] + (PUNCH_VALUES[i] - PUNCH_VALUES[i - 1]) * segment;
			}
		}
		return 0f;
	}
}
