using System.Collections;
using Assets.Scripts.Events;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Assets.Scripts.Props
{
	/// <summary>
	/// The room's ceiling light. Turning it on or off tells the light listeners; as a pacing event
	/// it can flicker and go out for a while.
	/// </summary>
	public class CeilingLight : MonoBehaviour
	{
		public Light Light;

		public float MinDarkTime = 5f;
		public float MaxDarkTime = 12f;

		public virtual void TurnOn(bool isPacingEvent)
		{
			SetLight(true);
		}

		public virtual void TurnOff(bool playSwitchSound)
		{
			if (playSwitchSound)
			{
				MasterAudio.PlaySound3DAtTransformAndForget("lightswitch", transform);
			}
			SetLight(false);
		}

		public virtual void BuzzLights(bool fullSound)
		{
			MasterAudio.PlaySound3DAtTransformAndForget(fullSound ? "lightbuzz" : "lightbuzzshort", transform);
		}

		public virtual void KillLights()
		{
			SetLight(false);
		}

		/// <summary>
		/// Buzzes, goes dark for a while, then comes back on.
		/// </summary>
		public IEnumerator CutTheLightsRoutine()
		{
			BuzzLights(true);
			yield return new WaitForSeconds(1f);
			TurnOff(false);
			yield return new WaitForSeconds(Random.Range(MinDarkTime, MaxDarkTime));
			BuzzLights(false);
			TurnOn(true);
		}

		protected void SetLight(bool on)
		{
			if (Light != null)
			{
				Light.enabled = on;
			}

			EnvironmentEvents.LightsOffEvent handler = on ? EnvironmentEvents.OnLightsOn : EnvironmentEvents.OnLightsOff;
			if (handler != null)
			{
				handler(false);
			}
		}
	}
}
