/*
 * On start, deactivates every active MenuScreen found in the scene.
 */
using UnityEngine;

public class TestMenuScreen : MonoBehaviour
{
	private void Start()
	{
		MenuScreen[] screens = FindObjectsOfType<MenuScreen>();

		foreach (MenuScreen screen in screens)
		{
			screen.gameObject.SetActive(false);
		}
	}
}
