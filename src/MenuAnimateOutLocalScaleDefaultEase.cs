using UnityEngine;

/// <summary>
/// Shrinks the object to zero local scale.
/// </summary>
public class MenuAnimateOutLocalScaleDefaultEase : MenuAnimateOutBase
{
	public LeanTweenType TweenType = LeanTweenType.easeInQuad;

	public float Duration = 0.3f;

	protected override void StartAnimateOut()
	{
		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, Vector3.zero, Duration).setEase(TweenType).setDelay(OutDelay).setOnComplete(Complete);
	}
}
