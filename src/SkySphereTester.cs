/*
 * Switches between two sky objects with the active InControl device: the left bumper shows the
 * full sphere, and the right bumper shows the lite one.
 */
using InControl;
using UnityEngine;

public class SkySphereTester : MonoBehaviour
{
	public GameObject SkySphere;
	public GameObject SkySphereLite;

	private void Update()
	{
		if (InputManager.ActiveDevice.LeftBumper.WasPressed)
		{
			SkySphere.SetActive(true);
			SkySphereLite.SetActive(false);
		}
		else if (InputManager.ActiveDevice.RightBumper.WasPressed)
		{
			SkySphere.SetActive(false);
			SkySphereLite.SetActive(true);
		}
	}
}
