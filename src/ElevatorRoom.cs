/*
 * Runs a gameplay room whose ceiling light starts off and whose pacing can cut the lights while
 * the player is doing well, or turn on an emergency light at one minute left. The emergency light
 * is switched off at round end, a one-shot sound plays at round start, and quality is set to a
 * fixed index.
 */
using Assets.Scripts.Props;
using Assets.Scripts.Pacing;

using DarkTonic.MasterAudio;
using UnityEngine;

public class ElevatorRoom : GameplayRoom
{
  public EmergencyLight EmergencyLight;

  public override void SetInitialState()
  {
    base.SetInitialState();
    CeilingLight.KillLights();
  }

  protected override void PopulatePacingActions()
  {
    // Clearing first stops repeated population from stacking duplicates, and the lights action is
    // added only when a ceiling light exists.
    PacingActions.Clear();
    if (CeilingLight != null)
    {
      PacingActions.Add(new PacingAction("Cut the lights", PaceEvent.Idle_DoingWell)
      {
        Action = CutTheLights
      });
    }

    PacingActions.Add(new PacingAction("Turn on Emergency Lights", PaceEvent.OneMinuteLeft)
    {
      Action = TurnOnEmergencyLight
    });
  }

  public override void OnRoundEnd()
  {
    TurnOffEmergencyLight();
  }

  [ContextMenu("Test Pacing: Emergency Light")]
  protected void TurnOnEmergencyLight()
  {
    EmergencyLight.Activate();
  }

  protected void TurnOffEmergencyLight()
  {
    EmergencyLight.Deactivate();
  }

  [ContextMenu("Test Pacing: Cut The Lights")]
  protected void CutTheLights()
  {
    StartCoroutine(CeilingLight.CutTheLightsRoutine());
  }

  protected override void UpdateQualityLevel()
  {
    QualitySettings.SetQualityLevel(ModManager.MOD_QUALITY_INDEX);
  }

  public override void StartRound()
  {
    base.StartRound();
    MasterAudio.PlaySound3DAtTransformAndForget("elevatorstart", base.transform);
  }

}
