using UnityEngine;

/// <summary>
/// One page of the game overview: turns about its local Y axis to a target angle and fades to a
/// target opacity, both over MoveTime.
/// </summary>
[RequireComponent(typeof(ChildTransparency))]
public class AnimatedPanel : MonoBehaviour
{
	public float MoveTime = 0.5f;

	protected ChildTransparency childTransparency;

	protected bool paused;

	protected float startAngle;
	protected float targetAngle;
	protected float startOpacity;
	protected float targetOpacity;
	protected float elapsed;
	protected bool moving;

	protected void Awake()
	{
		childTransparency = GetComponent<ChildTransparency>();
	}

	public void MoveToPosition(float angle, float opacity)
	{
		startAngle = transform.localEulerAngles.y;
		if (startAngle > 180f)
		{
			startAngle -= 360f;
		}
		startOpacity = childTransparency.Transparency;
		targetAngle = angle;
		targetOpacity = opacity;
		elapsed = 0f;
		moving = true;
	}

	protected void Update()
	{
		if (!moving || paused)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = (MoveTime > 0f) ? Mathf.Clamp01(elapsed / MoveTime) : 1f;
		Vector3 euler = transform.localEulerAngles;
		euler.y = Mathf.Lerp(startAngle, targetAngle, t);
		transform.localEulerAngles = euler;
		childTransparency.Transparency = Mathf.Lerp(startOpacity, targetOpacity, t);
		if (t >= 1f)
		{
			moving = false;
		}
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
	/// Stops any move in progress, leaving the panel where it is.
	/// </summary>
	public void Cleanup()
	{
		moving = false;
	}
}
