/*
 * Detail page for the current tournament mission. SetMission fills the title, description, time,
 * module and strike labels and decides whether the mission can start, blocking it when mod modules
 * are missing or it needs more modules than any bomb holds. The start button then loads the
 * mission with the seed of the tournament's current round, or plays a strike sound when starting
 * is not allowed. A null mission or a tutorial resets the labels to the tournament-complete title.
 */
using DarkTonic.MasterAudio;
using System;
using TMPro;
using UnityEngine;
using Assets.Scripts.Missions;
using Assets.Scripts.Tournaments;
using Assets.Scripts.Input;
using System.Collections.Generic;
using log4net;

public class TournamentDetailPage : MonoBehaviour
{
	public MissionIdentifierText TextTitle;
	public TextMeshPro TextDescription, TextTime, TextModuleCount, TextStrikes;
	public Selectable StartButton;

	/// <summary>
	/// Set only by SetMission for a non-tutorial mission; StartMission also requires a non-null
	/// mission.
	/// </summary>
	protected bool canStartMission = false;
	protected static ILog logger = LogManager.GetLogger(typeof(TournamentDetailPage));
	
	protected Mission currentMission;

	public virtual void Start()
	{
		StartButton.OnInteract += StartMission;
	}

	public void SetMission(Mission mission)
	{
		currentMission = mission;
		if (currentMission != null)
		{
			if (!currentMission.IsTutorial)
			{
				TextTitle.SetTerm(currentMission.DisplayNameTerm);
				Localization.SetTerm(currentMission.DescriptionTerm, TextDescription.gameObject);

				var componentCount = currentMission.GeneratorSetting.GetComponentCount();
				// The largest bomb is at least 11 modules: if mods allow 23, the cap is 23; with
				// no mod bomb larger than 11, a 12-module mission is blocked.
				var maxComponentCount = Math.Max(11, ModManager.Instance.GetMaximumModules());

				// Can't continue with a mission that requires mod modules but the mod is disabled.
				List<string> missingModules = MissionManager.Instance.GetMissingModuleNames(mission);
				// Missing modules are checked first, so their message wins over the bomb size
				// message.
				if (missingModules.Count > 0)
				{
					canStartMission = false;
					logger.WarnFormat("Mission {0} cannot be started. Missing mod modules: {1}", mission.ID, string.Join(", ", missingModules.ToArray()));
					// The error text replaces the mission description, and the module names are
					// listed one per line.
					Localization.SetTerm("BombBinder/error_missingModules",TextDescription.gameObject);
					Localization.SetParameter("MISSING_MODULES_LIST",string.Join("\n", missingModules.ToArray()), TextDescription.gameObject);
				}
				// Can't continue with a mission that needs a larger bomb.
				else if (componentCount > maxComponentCount)
				{
					canStartMission = false;
					logger.WarnFormat("Mission {0} cannot be started. No bombs large enough: {1}", mission.ID, string.Join(", ", missingModules.ToArray()));
					Localization.SetTerm("BombBinder/error_needABiggerBomb", TextDescription.gameObject);
					Localization.SetParameter("MAX_MODULE_COUNT", maxComponentCount.ToString(), TextDescription.gameObject);
				}
				// Can continue!
				else
				{
					canStartMission = true;
				}
				
				
				// Time, module and strike labels are filled even when the mission is blocked.
				var time = System.TimeSpan.FromSeconds(currentMission.GeneratorSetting.TimeLimit);
				TextTime.text = string.Format("{0}:{1:00}", (int)time.TotalMinutes, time.Seconds);
				
				Localization.SetTerm("BombBinder/txtModuleCount", TextModuleCount.gameObject);
				Localization.SetParameter("MODULE_COUNT", componentCount.ToString(), TextModuleCount.gameObject);
				
				var strikeCount = currentMission.GeneratorSetting.NumStrikes;
				Localization.SetTerm("BombBinder/txtStrikeCount", TextStrikes.gameObject);
				Localization.SetParameter("STRIKE_COUNT", strikeCount.ToString(), TextStrikes.gameObject);
			}
			else
			{
				logger.Warn("Tried to show a tutorial with the mission detail page. Use the tutorial page instead.");
				ResetText();
			}
		}
		else
		{
			ResetText();
		}
	}

	protected void ResetText()
	{
		TextTitle.SetTerm("BombBinder/TournamentComplete");
		Localization.SetTerm("General/EMPTY", TextDescription.gameObject);
		Localization.SetTerm("General/EMPTY", TextModuleCount.gameObject);
		Localization.SetTerm("General/EMPTY", TextStrikes.gameObject);
		TextTime.text = "";
	}

	protected bool StartMission()
	{
		MasterAudio.PlaySound3DAtTransformAndForget("menubuttonpressed", transform);
		KTInputManager.Instance.AddInteractionPunch(StartButton.transform.position, AbstractHapticUtil.HapticType.BombBinderButton, 1f, 0.75f, 0.3f);

		if (currentMission != null && canStartMission)
		{
			if (currentMission.IsTutorial)
			{
				logger.Warn("Tried to launch a tutorial from the mission detail page. Use the tutorial page instead.");
			}

			if (currentMission != null && !currentMission.IsTutorial)
			{
				GameplayState.MissionToLoad = currentMission.ID;
				// The bomb seed comes from the current round of the running tournament.
				GameplayState.BombSeedToUse = TournamentManager.Instance.CurrentTournament.Rounds[TournamentManager.Instance.CurrentTournament.CurrentRoundIndex].GetSeed();
				// Clearing freeplay settings makes gameplay load the mission by ID instead of a
				// freeplay setup.
				GameplayState.FreeplaySettings = null;
				SceneManager.Instance.EnterGameplayState(false);
			}
		}else{
			MasterAudio.PlaySound3DAtTransformAndForget("strike", transform);
		}

		// Always false, whether or not the mission started.
		return false;
	}
}
