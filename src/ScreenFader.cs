/*
 * On each post-render, computes the camera's four frustum corners at distance 3 in world space and
 * passes them to ScreenFaderUtil.OnCustomPostRender. Orthographic cameras use a widened viewport
 * rect.
 */
using UnityEngine;

public class ScreenFader : MonoBehaviour
{
	protected Camera cam;

	protected Vector3[] frustumCorners = new Vector3[4];

	private void Awake()
	{
		cam = GetComponent<Camera>();
	}

	private void OnPostRender()
	{
		Rect r = new Rect(0f, 0f, 1f, 1f);
		if (cam.orthographic)
		{
			r = new Rect(-500f, -500f, 1000f, 1000f);
		}
		cam.CalculateFrustumCorners(r, 3f, Camera.MonoOrStereoscopicEye.Mono, frustumCorners);
		for (int i = 0; i < frustumCorners.Length; i++)
		{
			frustumCorners[i] = base.transform.TransformVector(frustumCorners[i]) + base.transform.position;
		}
		ScreenFaderUtil.OnCustomPostRender(frustumCorners);
	}
}
