/*
 * Detail page for tutorial missions. SetMission shows the tutorial's title, description and photo,
 * falling back to a default photo material, and then sets up the page's selectables under the
 * given parent in every case. Starting records the binder's table-of-contents position in
 * SetupState and enters the unlock state for the GameOverview or Controls tutorial.
 */
using System.IO;
using DarkTonic.MasterAudio;
using UnityEngine;
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using log4net;
using Assets.Scripts.Input;

public class TutorialDetailPage : DetailPage {
 
    public Material DefaultPhotoMaterial;
	public GameObject Photo;
    
    public override void SetMission(Mission mission, Selectable parent, int curToCIndex, int curTOCPage) 
	{
		currentMission = mission;
		// Kept so StartMission can save where in the binder the player was.
		currentTOCIndex = curToCIndex;
		currentTOCPage = curTOCPage;
		if (currentMission != null)
		{
			if (currentMission.IsTutorial)
			{
				TextTitle.SetTerm(currentMission.DisplayNameTerm);
				Localization.SetTerm(currentMission.DescriptionTerm, TextDescription.gameObject);

				// If a mission-specific photo is available, display it--otherwise display the default photo.
				var photoMaterial = Resources.Load<Material>(Path.Combine(AbstractPlatformUtil.Instance.GetResourcesPath(), mission.PhotoMaterial));
				if (photoMaterial != null)
				{
					Photo.GetComponent<Renderer>().sharedMaterial = photoMaterial;
				}
				else
				{
					Photo.GetComponent<Renderer>().sharedMaterial = DefaultPhotoMaterial;
				}
			}
			else
			{
				logger.Warn("Tried to show a non-tutorial with the tutorial detail page. Use the mission detail page instead.");
				ResetText();
			}
		}
		else
		{
			ResetText();
		}
		// Runs for every outcome, including a null or non-tutorial mission.
		SetupSelectable(parent);
	}

	protected override void ResetText()
	{
		base.ResetText();
		// Sets the title after the base reset, so this error title is the one shown.
		TextTitle.SetTerm("BombBinder/error_tutorialNotFound");
	}
	
	protected override bool StartMission()
	{
		if (currentMission != null)
		{
			MasterAudio.PlaySound3DAtTransformAndForget("menubuttonpressed", transform);
			KTInputManager.Instance.AddInteractionPunch(StartButton.transform.position, AbstractHapticUtil.HapticType.BombBinderButton, 1f, 0.75f, 0.3f);
			// Saved before the scene changes, so the binder can reopen at the same
			// table-of-contents position.
			SetupState.LastBombBinderTOCIndex = currentTOCIndex;
			SetupState.LastBombBinderTOCPage = currentTOCPage;

			if (!currentMission.IsTutorial)
			{
				logger.Warn("Tried to launch a non-tutorial from the tutorial page. Use the mission detail page instead.");
			}
			
			if (currentMission != null && currentMission.IsTutorial)
			{
				// Tutorial types other than these two start nothing.
				switch (currentMission.TutorialType)
				{
					case TutorialTypeEnum.GameOverview:
						SceneManager.Instance.EnterUnlockStateFromSetup(UnlockState.DisplayType.GameOverview);
						break;
	
					case TutorialTypeEnum.Controls:
						SceneManager.Instance.EnterUnlockStateFromSetup(UnlockState.DisplayType.Controls);
						break;
				}
			}
		}
		else
		{
			logger.Warn("Mission is null, cannot start!");
		}

		return false;
	}
}
