using System;
using UnityEngine;

/// <summary>
/// A piece of a menu screen that animates out when its screen leaves. The completion callback is
/// called exactly once per AnimateOut.
/// </summary>
public abstract class MenuAnimateOutBase : MonoBehaviour
{
	public float OutDelay;

	protected Action onComplete;

	public void AnimateOut(Action onComplete)
	{
		this.onComplete = onComplete;
		StartAnimateOut();
	}

	protected abstract void StartAnimateOut();

	protected void Complete()
	{
		Action callback = onComplete;
		onComplete = null;
		if (callback != null)
		{
			callback();
		}
	}
}
