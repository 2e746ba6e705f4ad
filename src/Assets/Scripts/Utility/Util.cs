using System;
using System.Collections;
using UnityEngine;
using UnityEngine.XR;

namespace Assets.Scripts.Utility
{
	/// <summary>
	/// Coroutine helpers and formatting shared by the menus and states.
	/// </summary>
	public static class Util
	{
		public static IEnumerator PerformDelegateAfterDelayRoutine(float delay, Action action)
		{
			yield return new WaitForSeconds(delay);
			action();
		}

		public static IEnumerator PerformDelegateAfterNextUpdate(Action action)
		{
			yield return null;
			action();
		}

		/// <summary>
		/// The desktop mirror of the headset view can stay blank after start-up; switching the
		/// device view off and on again over two frames brings it back. A mirror that is off (the
		/// second screen shows something else) stays off.
		/// </summary>
		public static IEnumerator FixMirroringBug()
		{
			yield return new WaitForEndOfFrame();
			if (XRSettings.showDeviceView)
			{
				XRSettings.showDeviceView = false;
				yield return null;
				XRSettings.showDeviceView = true;
			}
		}

		/// <summary>
		/// Time left as the results show it: "m:ss", or "s.ff" under a minute.
		/// </summary>
		public static string GetResultsFormattedTimeRemaining(TimeSpan timeRemaining)
		{
			if (timeRemaining.TotalMinutes >= 1)
			{
				return string.Format("{0}:{1:00}", (int)timeRemaining.TotalMinutes, timeRemaining.Seconds);
			}
			return string.Format("{0}.{1:00}", timeRemaining.Seconds, timeRemaining.Milliseconds / 10);
		}
	}
}
