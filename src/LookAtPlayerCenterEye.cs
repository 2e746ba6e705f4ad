/*
 * Turns this object every LateUpdate to face the player's active center transform.
 */
using UnityEngine;

public class LookAtPlayerCenterEye : MonoBehaviour
{
    void LateUpdate()
    {
        Vector3 position = SceneManager.Instance.PlayerController.GetActiveCenterTransform().position;
        transform.LookAt(position);
    }
}
