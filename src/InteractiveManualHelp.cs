using UnityEngine;

/// <summary>
/// A help panel of the in-game manual, with button prompts for the pad and for the keyboard.
/// </summary>
public class InteractiveManualHelp : MonoBehaviour
{
	public GameObject[] GamepadObjects;
	public GameObject[] KeyboardObjects;

	public void ShowGamepadObjects(bool showGamepad)
	{
		foreach (GameObject gamepadObject in GamepadObjects)
		{
			gamepadObject.SetActive(showGamepad);
		}
		foreach (GameObject keyboardObject in KeyboardObjects)
		{
			keyboardObject.SetActive(!showGamepad);
		}
	}
}
