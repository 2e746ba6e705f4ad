/*
 * Spawns a shadow from the prefab on Start, points it at this transform, and destroys the shadow's
 * object when this one is destroyed.
 */
using UnityEngine;

public class ShadowSource : MonoBehaviour {

    public Shadow ShadowPrefab;

    private Shadow shadow;

    protected void Start
    ()
    {
        shadow = Instantiate(ShadowPrefab);

        shadow.ShadowSource = transform;
    }

    protected void OnDestroy()
    {
        if (shadow != null)
        {
            Destroy(shadow.gameObject);
        }
    }
}
