/*
 * Rings the clock, remembers the sound it started, and tells EnvironmentEvents listeners when it
 * turns on or off; interacting with the Selectable turns a ringing clock off.
 */
using Assets.Scripts.Events;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Assets.Scripts.Props
{
	/// <summary>
	/// A clock in the room that a pacing event sets ringing; pressing it silences it.
	/// </summary>
	public class AlarmClock : MonoBehaviour
	{
		public bool IsOn { get; protected set; }

		protected SoundGroupVariation ringing;

		protected void Awake()
		{
			// Awake needs a Selectable on the same object and subscribes once per instance.
			GetComponent<Selectable>().OnInteract += HandleInteract;
		}

		public void TurnOn()
		{
			IsOn = true;
			if (!DemoManager.Instance.Settings.DisableAlarmClockSound)
			{
				PlaySoundResult result = MasterAudio.PlaySound3DFollowTransform("alarm_clock_beep", transform);
				if (result != null)
				{
					// Stays null when the sound is disabled or MasterAudio returned no result, so
					// TurnOff then has nothing to stop.
					ringing = result.ActingVariation;
				}
			}
			if (EnvironmentEvents.OnAlarmClockChange != null)
			{
				EnvironmentEvents.OnAlarmClockChange(true);
			}
		}

		public void TurnOff()
		{
			IsOn = false;
			if (ringing)
			{
				ringing.Stop(false);
				ringing = null;
			}
			if (EnvironmentEvents.OnAlarmClockChange != null)
			{
				EnvironmentEvents.OnAlarmClockChange(false);
			}
		}

		protected bool HandleInteract()
		{
			if (IsOn)
			{
				TurnOff();
			}
			// Returns true whether or not the clock was on.
			return true;
		}
	}
}
