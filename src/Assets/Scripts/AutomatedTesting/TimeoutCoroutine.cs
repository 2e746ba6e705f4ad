/*
 * Starts a timer coroutine on the TestManager singleton that, once the time runs out, logs an
 * error naming the method that created the timer, unless Dispose stops it first. Creating one at
 * the top of a using block limits the timer to that block's work. The constructor needs
 * TestManager.Instance to be set.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using log4net;

namespace Assets.Scripts.AutomatedTesting
{
	/// <summary>
	/// Custom timeout coroutine wrapper that has a Dispose method, so that a timeout coroutine can be correctly and explicitly
	/// stopped using a using(){} statement.
	/// </summary> 
	public class TimeoutCoroutine : IDisposable
	{
		protected Coroutine timeoutCoroutine;
		protected String callingMethod;

		public TimeoutCoroutine(float time, bool useRealTime=false)
		{
			timeoutCoroutine = TestManager.Instance.StartCoroutine(DoTimeout(time, useRealTime));

			StackTrace st = new StackTrace();
			// Frame 0 is this constructor, so frame 1 is the code that created the timeout.
			if (st!=null && st.FrameCount>1)
			{
				MethodBase mb = st.GetFrame(1).GetMethod();
				callingMethod = string.Format("{0}.{1}", mb.DeclaringType.FullName, mb.Name);
			}
			else
			{
				callingMethod = st.ToString();
			}
		}

		protected System.Collections.IEnumerator DoTimeout(float time, bool useRealTime)
		{
			if (useRealTime)
			{
				// Real time ignores Time.timeScale, which TestManager may raise; at a scale of 6,
				// a scaled 30-second wait ends after 5 real seconds.
				yield return new WaitForSecondsRealtime(time);
			}
			else
			{
				yield return new WaitForSeconds(time);
			}

			logger.ErrorFormat("Timeout coroutine has expired! Time: {0} Realtime: {1}\nStarted by: {2}", time, useRealTime, callingMethod);
		}

		public void Dispose()
		{
			logger.DebugFormat("Disposing of timeout coroutine started by {0}", callingMethod);
			TestManager.Instance.StopCoroutine(timeoutCoroutine);
			timeoutCoroutine = null;
		}

		protected static log4net.ILog logger = LogManager.GetLogger(typeof(TimeoutCoroutine));
	}
}
