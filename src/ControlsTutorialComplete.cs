using Assets.Scripts.Missions;
using Assets.Scripts.Progression;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Shown when the controls tutorial is done; records it and leaves the unlock screens when its
/// continue button is pressed.
/// </summary>
public class ControlsTutorialComplete : RootSelectableMenuScreen
{
	public Selectable ContinueButton;

	protected override void Awake()
	{
		base.Awake();
		ContinueButton.OnInteract += Continue;
	}

	protected bool Continue()
	{
		if (!selectionActive)
		{
			return false;
		}
		MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", ContinueButton.transform, 1f, null, 0f, null);
		ProgressionManager.Instance.RecordCompletedControlsTutorial();
		ProgressionManager.Instance.RecordBeatMission(MissionManager.CONTROLS_TUTORIAL_MISSION_ID);
		ReleaseSelection();
		SceneManager.Instance.UnlockState.ExitTransition();
		return false;
	}
}
