/*
 * Fills a bomb binder detail page for one mission with its name, description, time limit, module
 * and strike counts and best remaining time, and decides whether the start button may launch it.
 * SetMission must run before StartMission. It stores the mission and the table-of-contents
 * position and sets canStartMission. StartMission checks that flag, then hands the mission ID and
 * binder position to the gameplay and setup state and enters gameplay. A null or tutorial mission
 * falls back to ResetText, and the defused stamp spawned in Awake is shown only for missions with
 * a best record.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Input;
using Assets.Scripts.Missions;
using Assets.Scripts.Progression;
using Assets.Scripts.Records;

using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;
public class MissionDetailPage : DetailPage, Assets.Scripts.BombBinder.IAdditionalPageSelectable
{
    // Use this for initialization
    public override void Awake()
    {
        base.Awake();

        // Only pages with a StampSpawn get a stamp. SetMission and ResetText both toggle
        // defusedStamp, so a page used with them needs the spawn point assigned.
        if (StampSpawn != null)
        {
            var stamp = Instantiate(BombBinder.StampPrefab, StampSpawn);
            stamp.Show(BombBinderStamp.StampTypeEnum.Defused);
            defusedStamp = stamp.gameObject;
        }
    }

    /// <summary>
    /// curToCIndex and curTOCPage are only remembered here, so StartMission can later write them
    /// into SetupState.
    /// </summary>
    public override void SetMission(Mission mission, Selectable parent, int curToCIndex, int curTOCPage)
    {
        currentMission = mission;
        currentTOCIndex = curToCIndex;
        currentTOCPage = curTOCPage;

        // Set the display properties.
        if (currentMission != null)
        {
            if (!currentMission.IsTutorial)
            {
                TextTitle.SetTerm(currentMission.DisplayNameTerm);
                Localization.SetTerm(currentMission.DescriptionTerm, TextDescription.gameObject);

                // The smallest number of modules the generator setting needs; it is compared below
                // with the largest bomb that can be built.
                int minModuleCount = currentMission.GeneratorSetting.GetComponentCount();

                int maxModuleCount = Math.Max(11, ModManager.Instance.GetMaximumModules());  // 11 is max for vanilla 2x2

                // Front-face-only missions use the front-face limit instead. For example, a
                // mission needing 8 modules with no mod bomb larger than 5 gets a maximum of 5 and
                // cannot start.
                if (currentMission.GeneratorSetting.FrontFaceOnly)
                {
                    maxModuleCount = Math.Max(5, ModManager.Instance.GetMaximumModulesFrontFace()); // 5 is max for vanilla 1x1
                }

                List<string> missingModuleNames = MissionManager.Instance.GetMissingModuleNames(mission);

                // Missing modules are checked first, so a mission with both problems shows only
                // the missing-modules error.
                if (missingModuleNames.Count > 0)
                {
                    canStartMission = false;
                    logger.WarnFormat("Mission {0} cannot be started. Missing mod modules: {1}",
                        mission.ID, string.Join(", ", missingModuleNames.ToArray()));
                    // Skipping displaying the mission description term and adding the module names, since there isn't enough room in the detail page.
                    Localization.SetTerm("BombBinder/error_missingModules", TextDescription.gameObject);
                    Localization.SetParameter("MISSING_MODULES_LIST", string.Join("\n", missingModuleNames.ToArray()), TextDescription.gameObject);
                }
                else if (minModuleCount > maxModuleCount)
                {
                    canStartMission = false;
                    logger.WarnFormat("Mission {0} cannot be started. No bombs large enough: {1}",
                        mission.ID, string.Join(", ", missingModuleNames.ToArray()));
                    Localization.SetTerm("BombBinder/error_needABiggerBomb", TextDescription.gameObject);
                    // Skipping displaying the mission description term and adding the module counts, since there isn't enough room in the detail page.
                    Localization.SetParameter("MAX_MODULE_COUNT", maxModuleCount.ToString(), TextDescription.gameObject);
                }
                else
                {
                    // Mission is okay to be played.
                    canStartMission = true;
                }

                // The limit is shown as total minutes and two-digit seconds: 330 seconds gives
                // 5:30, and 3720 seconds gives 62:00 rather than an hour field.
                TimeSpan timeSpan = TimeSpan.FromSeconds(currentMission.GeneratorSetting.TimeLimit);
                TextTime.text = string.Format("{0}:{1:00}", (int)timeSpan.TotalMinutes, timeSpan.Seconds);

                // Display module count with a localization term
                Localization.SetTerm("BombBinder/txtModuleCount", TextModuleCount.gameObject);
                Localization.SetParameter("MODULE_COUNT", minModuleCount.ToString(), TextModuleCount.gameObject);

                int strikes = currentMission.GeneratorSetting.NumStrikes;
                Localization.SetTerm("BombBinder/txtStrikeCount", TextStrikes.gameObject);
                Localization.SetParameter("STRIKE_COUNT", strikes.ToString(), TextStrikes.gameObject);

                // The best record drives both the best-time line and the defused stamp. With no
                // record, both are hidden.
                GameRecord bestRecord = RecordManager.Instance.GetBestRecordForMission(currentMission.ID);

                if (bestRecord != null)
                {
                    TimeSpan remainingTimeSpan = TimeSpan.FromSeconds(bestRecord.TimeRemaining);

                    TextBestTime.gameObject.SetActive(true);

                    string displayBestTime = string.Format("{0}:{1:00}", (int)remainingTimeSpan.TotalMinutes, remainingTimeSpan.Seconds);

                    Localization.SetTerm("BombBinder/txtBestTimeRemaining", TextBestTime.gameObject);
                    Localization.SetParameter("TIME_REMAINING", displayBestTime, TextBestTime.gameObject);

                    // Even with a record, the stamp stays hidden when the demo settings hide
                    // progression stamps.
                    if (!DemoManager.Instance.Settings.HideProgressionStamps)
                    {
                        defusedStamp.SetActive(true);
                    }
                    else
                    {
                        defusedStamp.SetActive(false);
                    }
                }
                else
                {
                    TextBestTime.gameObject.SetActive(false);
                    defusedStamp.SetActive(false);
                }
            }
            else
            {
                // A tutorial passed here gets the same cleared text as a missing mission.
                logger.Warn("Tried to show a tutorial with the mission detail page. Use the tutorial page instead.");
                ResetText();
            }
        }

        else
        {
            ResetText();
        }

        // Runs on every path, including null and tutorial missions, so the page's navigation is
        // set up whatever was shown.
        SetupSelectable(parent);
    }

    // Reset the text of the page to default.
    protected override void ResetText()
    {
        base.ResetText();

        // The parameter is set before the term, so the not-found title receives the literal text
        // null as its mission ID.
        Localization.SetParameter("MISSION_ID", "null", TextTitle.gameObject);
        Localization.SetTerm("BombBinder/error_missionNotFound", TextTitle.gameObject);

        TextTime.text = string.Empty;
        TextModuleCount.text = string.Empty;
        TextStrikes.text = string.Empty;
        TextBestTime.text = string.Empty;

        defusedStamp.SetActive(false);
    }

    // Actually start the mission. Called when the start button is pressed
    protected override bool StartMission()
    {

        // The click sound and haptic punch play on every press, including presses where the
        // mission cannot start.
        MasterAudio.PlaySound3DAtTransformAndForget("menubuttonpressed", transform);

        KTInputManager.Instance.AddInteractionPunch(
                        StartButton.transform.position,
                        AbstractHapticUtil.HapticType.BombBinderButton);

        if (currentMission != null
            && canStartMission)
        {

            // Double check to make sure it's not a tutorial.
            if (currentMission.IsTutorial) logger.Warn("Tried to launch a tutorial from the mission detail page. Use the tutorial page instead.");

            // A tutorial is logged above and then skipped here, so the press gives feedback and
            // nothing else.
            if (currentMission != null && !currentMission.IsTutorial)
            {
                // Update stats.
                ProgressionManager.Instance.RecordStartedAGame();

                // The mission ID goes into GameplayState with freeplay settings cleared. The
                // binder's table-of-contents index and page go into SetupState before the scene
                // change.
                GameplayState.MissionToLoad = currentMission.ID;
                GameplayState.FreeplaySettings = null;
                SetupState.LastBombBinderTOCIndex = currentTOCIndex;
                SetupState.LastBombBinderTOCPage = currentTOCPage;

                SceneManager.Instance.EnterGameplayState(false);
            }
        }
        else
        {
            // Reached when no mission is set or canStartMission is false, and it plays the strike
            // sound instead of starting.
            MasterAudio.PlaySound3DAtTransformAndForget("strike", transform);
        }

        // Returns false whichever branch ran.
        return false;
    }

    /// <summary>
    /// Part of the additional-page interface: gives the page's own Selectable component.
    /// </summary>
    public Selectable ParentSelectable()
    {
        return GetComponent<Selectable>();
    }

    public Selectable.OnCancelHandler OnCancel()
    {
        // Cancel on this page is routed to the inherited OnExit handler.
        return OnExit;
    }

    public TextMeshPro TextTime;
    public TextMeshPro TextModuleCount;
    public TextMeshPro TextStrikes;
    public TextMeshPro TextBestTime;

    public Transform StampSpawn;
    /// <summary>
    /// Created in Awake from BombBinder.StampPrefab, shown as the Defused stamp type.
    /// </summary>
    protected GameObject defusedStamp;

    /// <summary>
    /// Set only by SetMission's module checks and read by StartMission.
    /// </summary>
    protected bool canStartMission;
}
