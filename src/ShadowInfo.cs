/*
 * Describes a rectangular horizontal shadow plane centered on this transform and sized by half
 * extents on X and Z. It draws that rectangle in the editor while the object is selected.
 */
using UnityEngine;

public class ShadowInfo : MonoBehaviour {

    public Light ShadowLight;

    public float PlaneXHalfSize;
    public float PlaneZHalfSize;

    public float AOFalloff;

    public Vector3 PlaneCenter
    {
        get
        {
            return transform.position;
        }
    }

    public Plane ShadowPlane
    {
        get
        {
            Vector3 point1 = PlaneCenter;
            point1.x += PlaneXHalfSize;
            Vector3 point2 = PlaneCenter;
            point2.x -= PlaneXHalfSize;
            Vector3 point3 = PlaneCenter;
            point3.z += PlaneZHalfSize;

            // The three points give a normal of (0, 2XZ, 0) before normalizing, so positive half
            // sizes give an upward normal. A zero half size makes the points collinear.
            return new Plane(point1, point2, point3);
        }
    }

    protected void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireCube(transform.position,
                            new Vector3(PlaneXHalfSize * 2f, 0f,
                                        PlaneZHalfSize * 2f));
    }
}
