/*
 * Each LateUpdate, after Update calls have moved things, places this object at the screen point
 * where Camera.main sees TransformToFollow.
 */
using UnityEngine;

public class UIFollowWorldSpace : MonoBehaviour {

    public Transform TransformToFollow;

    void LateUpdate()
    {
        if (TransformToFollow != null)
        {
            Vector2 newPos = Camera.main.WorldToScreenPoint(TransformToFollow.position);
            transform.position = newPos;
        }
    }
}
