/*
 * Each LateUpdate, places this object where a ray from the shadow light through ShadowSource meets
 * the shadow plane. The renderer is hidden when the source or light is inactive or the ray misses.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {

	public Transform ShadowSource { get; set; }

	void LateUpdate()
	{
		bool visible = false;

		if (this.ShadowSource.gameObject.activeInHierarchy)
		{
			ShadowInfo shadowInfo = SceneManager.Instance.ShadowInfo;
			if (shadowInfo != null && shadowInfo.ShadowLight.gameObject.activeInHierarchy && shadowInfo.ShadowLight.enabled)
			{
                Ray ray = new Ray(shadowInfo.ShadowLight.transform.position, ShadowSource.position - shadowInfo.ShadowLight.transform.position);
				float enter;
				// Plane.Raycast returns false when the ray runs parallel to the plane or points
				// away from it.
				if (shadowInfo.ShadowPlane.Raycast(ray, out enter))
				{
					visible = true;
					transform.position = ray.GetPoint(enter);
				}
			}
		}

		GetComponent<Renderer>().enabled = visible;
	}
}
