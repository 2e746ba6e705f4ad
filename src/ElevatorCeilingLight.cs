/*
 * Drives a ceiling light whose on and off states toggle its light meshes and realtime lights
 * together, set a dim or bright grey ambient light, and raise the matching environment event.
 * Awake first picks the realtime light set for the platform, then forces everything off, so the
 * light stays dark until TurnOn. TurnOn and TurnOff both play the same one-shot sound at the
 * light, and buzzing does nothing.
 */
using System;
using System.Collections.Generic;

using Assets.Scripts.Props;
using Assets.Scripts.Events;

using UnityEngine;

public class ElevatorCeilingLight : CeilingLight
{
  public List<GameObject> LightMeshes;

  public List<Light> RealtimeLights;

  [Tooltip("If this has a non-zero count, it will replace Lights on Android.")]
  public List<Light> MobileRealtimeLights;

  private float minAmbient = 0.05f;
  private float maxAmbient = 0.3f;

  private void Awake()
  {
    if (Assets.Scripts.Platform.AbstractPlatformUtil.Instance.ReduceRealtimeLights())
    {
      if (MobileRealtimeLights.Count > 0)
      {
        foreach (var light in RealtimeLights)
        {
          light.gameObject.SetActive(false);
        }
        // Replacing the list means every later SetLights call toggles only the mobile set, while
        // the desktop lights stay deactivated.
        RealtimeLights = MobileRealtimeLights;
      }
    }
    else
    {
      foreach (var light in MobileRealtimeLights)
      {
        light.gameObject.SetActive(false);
      }
    }

    KillLights();
  }

  public override void TurnOn(Boolean isPacingEvent)
  {
    SetLights(true);
    DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("elevatording", base.transform);
  }

  public override void TurnOff(Boolean playSwitchSound)
  {
    SetLights(false);
    DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("elevatording", base.transform);
  }

  public override void BuzzLights(Boolean fullSound)
  {
    return;
  }

  public override void KillLights()
  {
    SetLights(false);
  }

  protected void SetLights(Boolean state)
  {
    foreach (var lightMesh in LightMeshes)
    {
      lightMesh.SetActive(state);
    }

    foreach (var light in RealtimeLights)
    {
      light.gameObject.SetActive(state);
    }

    // Ambient becomes grey 0.3 when on and grey 0.05 when off, with equal channels.
    if (state)
    {
      RenderSettings.ambientLight = new Color(maxAmbient, maxAmbient, maxAmbient);

      if (EnvironmentEvents.OnLightsOn != null)
      {
        EnvironmentEvents.OnLightsOn(false);
      }
    }
    else
    {
      RenderSettings.ambientLight = new Color(minAmbient, minAmbient, minAmbient);

      if (EnvironmentEvents.OnLightsOff != null)
      {
        EnvironmentEvents.OnLightsOff(false);
      }
    }
  }
}
