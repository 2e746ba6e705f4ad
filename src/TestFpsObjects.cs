/*
 * Keeps this object across scene loads and mounts it on the player's camera rig, 0.75 units below
 * the rig's origin. The local values are set after reparenting, so they are relative to the rig.
 */
using Assets.Scripts.Platform;

using UnityEngine;
using UnityEngine.Serialization;

public class TestFpsObjects : MonoBehaviour
{
	private void Start()
	{
		DontDestroyOnLoad(gameObject);
		transform.parent = AbstractPlatformUtil.Instance.PlayerController.CameraRig.transform;
		transform.localPosition = new Vector3(0, -0.75f, 0f);
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;
	}

	private void Update()
	{
	}
}
