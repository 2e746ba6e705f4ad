/*
 * Title screen component. Initialize hides the controller-required message and, where the platform
 * allows user changes, spawns a profile HUD. After that, in VR mode, the first key or mouse press
 * shows the message with a localized term chosen by whether motion controls are supported. The
 * message then stays up, since the flag is never cleared.
 */
using Assets.Scripts.Platform;
using TMPro;
using UnityEngine;

public class TitleScreen : MonoBehaviour
{
	public TextMeshPro SpecificControllerRequiredText;
	public Transform ContinuePromptTextTransform; 
	public CurrentProfileHUD ProfileHUDPrefab;

	protected bool initialized = false;
	protected bool showingRequiredControlTypeText = false;
    private const float PROMPT_POSITION_Y_TOUCH = -0.13f;

	public void Initialize()
	{
		SpecificControllerRequiredText.gameObject.SetActive(false);

        if (AbstractPlatformUtil.Instance.AllowUserChangeOnTitleScreen())
        {
            Instantiate(ProfileHUDPrefab);
        }
        initialized = true;
	}

	protected void Update()
	{
		// Does nothing until Initialize has run, and stops checking once the message has been
		// shown.
		if (initialized && !showingRequiredControlTypeText)
		{
			if (AbstractPlatformUtil.Instance.IsVRMode())
			{
				// Any InControl key, or the left or right mouse button, counts as a press.
				if (InControl.InputManager.AnyKeyIsPressed || Input.GetMouseButton(0) || Input.GetMouseButton(1))
                {
                    showingRequiredControlTypeText = true;
                    SpecificControllerRequiredText.gameObject.SetActive(true);
                    if (AbstractPlatformUtil.Instance.IsControlTypeSupported(Assets.Scripts.Input.ControlType.Motion))
                    {
                        Localization.SetTerm("TitleScreen/label_controllerRequiredMotion", SpecificControllerRequiredText.gameObject);
                    }
                    else
                    {
                        Localization.SetTerm("TitleScreen/label_controllerRequired", SpecificControllerRequiredText.gameObject);
                    }
				}                
			}
		}
	}
    
    private void CenterPromptText()
    {
        Vector3 localPosition = ContinuePromptTextTransform.localPosition;
        localPosition.y = PROMPT_POSITION_Y_TOUCH;
        ContinuePromptTextTransform.localPosition = localPosition;
    }

}
