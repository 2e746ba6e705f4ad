using UnityEngine;

public class ShadowSource : MonoBehaviour {

    public Shadow ShadowPrefab;

    protected void Start
    ()
    {
        // The shadow is created unparented and follows this transform through ShadowSource.
        Shadow shadow = Instantiate(ShadowPrefab);

        shadow.ShadowSource = transform;
    }
}
