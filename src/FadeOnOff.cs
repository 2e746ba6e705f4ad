/*
 * Moves a ChildTransparency value toward 1 while Visible and toward 0 while hidden, one step each
 * frame. A child collider is enabled only while Visible is true. Pause freezes the fade, and
 * UpdateImmediate jumps to the end value.
 */
using UnityEngine;

[RequireComponent(typeof(ChildTransparency))]
public class FadeOnOff : MonoBehaviour
{
	public float FadeSpeed = 10f;
	[HideInInspector]
	private bool visible = true;
	protected ChildTransparency childTransparency;
	protected bool paused;
	private Collider m_collider;

	public bool Visible
	{
		get
		{
			return this.visible;
		}
		set
		{
			this.visible = value;
			this.UpdateCollider();
		}
	}


	protected void Awake()
	{
		this.childTransparency = base.GetComponent<ChildTransparency>();
		// Only the first collider found is toggled, and the search checks this object before its
		// children.
		m_collider = GetComponentInChildren<Collider>();
		UpdateCollider();
	}

	protected void Update()
	{
		if (this.paused)
		{
			return;
		}
		// With FadeSpeed 10 at 60 fps, each frame moves about 0.167, so a full fade takes about
		// 0.1 s.
		float transparency = this.childTransparency.Transparency + ((!this.visible) ? -1f : 1f) * this.FadeSpeed * Time.deltaTime;
		transparency = Mathf.Clamp(transparency, 0f, 1f);
		this.childTransparency.Transparency = transparency;
	}

	public void UpdateImmediate()
	{
		this.childTransparency.Transparency = ((!this.visible) ? 0f : 1f);
	}

	public void Pause()
	{
		this.paused = true;
	}

	public void Resume()
	{
		this.paused = false;
	}

	private void UpdateCollider()
	{
		if (m_collider == null)
		{
			return;
		}
		m_collider.enabled = visible;
	}
}
