// Stand-in for LeanTween: starts tweens of values, positions, rotations and scales, advances them each frame from a hidden "~LeanTween" object and fires their update and completion callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	private static List<LTDescr> tweens = new List<LTDescr>();
	private static LeanTween driver;

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return AddValue(gameObject, from, to, time);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return AddValue(gameObject, from, to, time).setOnUpdate(callOnUpdate);
	}

	public static LTDescr value(GameObject gameObject, Color from, Color to, float time)
	{
		LTDescr tween = new LTDescr(LTDescr.TweenKind.Value, gameObject, time);
		tween.isColor = true;
		tween.fromColor = from;
		tween.toColor = to;
		tween.fromSet = true;
		return Add(tween);
	}

	public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
	{
		return value(gameObject, from, to, time).setOnUpdateColor(callOnUpdate);
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return AddTransformTween(LTDescr.TweenKind.Move, gameObject, to, time);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		return AddTransformTween(LTDescr.TweenKind.MoveLocal, gameObject, to, time);
	}

	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		return AddTransformTween(LTDescr.TweenKind.RotateLocal, gameObject, to, time);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return AddTransformTween(LTDescr.TweenKind.Scale, gameObject, to, time);
	}

	/// <summary>
	/// Stops every tween on the object without calling their completions.
	/// </summary>
	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr tween in tweens)
		{
			if (tween.gameObject == gameObject)
			{
				tween.cancel();
			}
		}
	}

	public static bool isTweening(GameObject gameObject)
	{
		foreach (LTDescr tween in tweens)
		{
			if (tween.gameObject == gameObject && !tween.cancelled)
			{
				return true;
			}
		}
		return false;
	}

	private static LTDescr AddValue(GameObject gameObject, float from, float to, float time)
	{
		LTDescr tween = new LTDescr(LTDescr.TweenKind.Value, gameObject, time);
		tween.from = new Vector3(from, 0f, 0f);
		tween.to = new Vector3(to, 0f, 0f);
		tween.fromSet = true;
		return Add(tween);
	}

	private static LTDescr AddTransformTween(LTDescr.TweenKind kind, GameObject gameObject, Vector3 to, float time)
	{
		LTDescr tween = new LTDescr(kind, gameObject, time);
		tween.to = to;
		return Add(tween);
	}

	private static LTDescr Add(LTDescr tween)
	{
		if (driver == null)
		{
			GameObject driverObject = new GameObject("~LeanTween");
			DontDestroyOnLoad(driverObject);
			driver = driverObject.AddComponent<LeanTween>();
			tweens.Clear();
		}
		// The list grows without limit here, whereas LeanTween by default holds at most 400 tweens
		// and logs an error when asked for more.
		tweens.Add(tween);
		return tween;
	}

	private void Update()
	{
		float deltaTime = Time.deltaTime;
		// Callbacks may start or cancel tweens, so this frame works on a copy.
		foreach (LTDescr tween in new List<LTDescr>(tweens))
		{
			if (tween.Advance(deltaTime))
			{
				tweens.Remove(tween);
			}
		}
	}

	private void OnDestroy()
	{
		if (driver == this)
		{
			driver = null;
			tweens.Clear();
		}
	}
}
