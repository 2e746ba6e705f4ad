using Assets.Scripts.Events;
using UnityEngine;

/// <summary>
/// Follows whether the room's lights are on, from the light events.
/// </summary>
public class LightmapRoom : MonoBehaviour
{
	public bool LightsOn { get; protected set; }

	protected void OnEnable()
	{
		EnvironmentEvents.OnLightsOn += HandleLightsOn;
		EnvironmentEvents.OnLightsOff += HandleLightsOff;
	}

	protected void OnDisable()
	{
		EnvironmentEvents.OnLightsOn -= HandleLightsOn;
		EnvironmentEvents.OnLightsOff -= HandleLightsOff;
	}

	protected void HandleLightsOn(bool initialState)
	{
		LightsOn = true;
	}

	protected void HandleLightsOff(bool initialState)
	{
		LightsOn = false;
	}
}
