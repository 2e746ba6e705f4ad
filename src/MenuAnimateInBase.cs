using System;
using UnityEngine;

/// <summary>
/// A piece of a menu screen that animates in when its screen enters. The completion callback is
/// called exactly once per AnimateIn, also when the animation is cancelled.
/// </summary>
public abstract class MenuAnimateInBase : MonoBehaviour
{
	public float InDelay;

	protected Action onComplete;

	protected bool paused;

	public void AnimateIn(Action onComplete)
	{
		this.onComplete = onComplete;
		StartAnimateIn();
	}

	protected abstract void StartAnimateIn();

	/// <summary>
	/// Jumps to the end of the animation and reports completion if it had not yet.
	/// </summary>
	public virtual void CancelAndComplete()
	{
		LeanTween.cancel(gameObject);
		Complete();
	}

	protected void Complete()
	{
		Action callback = onComplete;
		onComplete = null;
		if (callback != null)
		{
			callback();
		}
	}

	public virtual void Pause()
	{
		paused = true;
	}

	public virtual void Resume()
	{
		paused = false;
	}
}
