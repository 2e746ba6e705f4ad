using UnityEngine;

/// <summary>
/// Grows the object from zero to its own local scale.
/// </summary>
public class MenuAnimateInLocalScaleDefaultEase : MenuAnimateInBase
{
	public LeanTweenType TweenType = LeanTweenType.easeOutQuad;

	public float Duration = 0.3f;

	/// <summary>
	/// When false, completion is reported at once and the growth carries on by itself.
	/// </summary>
	public bool WaitForComplete = true;

	protected Vector3 targetScale;

	protected bool hasTargetScale;

	protected override void StartAnimateIn()
	{
		if (!hasTargetScale)
		{
			targetScale = transform.localScale;
			hasTargetScale = true;
		}
		LeanTween.cancel(gameObject);
		transform.localScale = Vector3.zero;
		LTDescr tween = LeanTween.scale(gameObject, targetScale, Duration).setEase(TweenType).setDelay(InDelay);
		if (WaitForComplete)
		{
			tween.setOnComplete(Complete);
		}
		else
		{
			Complete();
		}
	}

	public override void CancelAndComplete()
	{
		if (hasTargetScale)
		{
			LeanTween.cancel(gameObject);
			transform.localScale = targetScale;
		}
		Complete();
	}
}
