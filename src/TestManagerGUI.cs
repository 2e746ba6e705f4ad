/*
 * Draws the TestManager's status as a single label on each GUI pass: state, start and end times,
 * elapsed time, completed test cases, the StopAfter setting, and the queued and current fixture
 * and test case. TestManager.Awake adds this component and sets its TestManager field when
 * profiler capture is off.
 */
using System;
using UnityEngine;
using Assets.Scripts.AutomatedTesting;

public class TestManagerGUI : MonoBehaviour
{
	public TestManager TestManager;
	protected System.Text.StringBuilder statusSB = new System.Text.StringBuilder(512);
	protected System.Text.StringBuilder elapsedTimeSB = new System.Text.StringBuilder(32);

	protected void OnGUI()
	{
		// DrawOnGUI is read through the static Instance, while every other value comes from the
		// TestManager field.
		if (TestManager.Instance.DrawOnGUI)
		{
			if (this.TestManager.State == TestManager.TestManagerStateEnum.NotStarted)
			{
				GUILayout.Label("[TestManager] Not started");
			}
			else
			{
				TimeSpan elapsedTime = TimeSpan.Zero;
				switch (this.TestManager.State)
				{
				case TestManager.TestManagerStateEnum.RunningTests:
					// This uses wall-clock time, so Time.timeScale does not change the readout.
					elapsedTime = DateTime.Now - this.TestManager.StartTimestamp;
					break;
				case TestManager.TestManagerStateEnum.Complete:
					elapsedTime = this.TestManager.EndTimestamp - this.TestManager.StartTimestamp;
					break;
				}

				// Generate some custom formatting for a friendlier elapsed time readout
				this.elapsedTimeSB.Remove(0, this.elapsedTimeSB.Length);
				// Each part is padded to two digits; 1 h 5 m 9 s shows as 01:05:09. Hours holds
				// only the hours left over after whole days.
				if (elapsedTime.Hours<10)
				{
					this.elapsedTimeSB.Append('0');
				}
				this.elapsedTimeSB.Append(elapsedTime.Hours);
				this.elapsedTimeSB.Append(':');
				if (elapsedTime.Minutes<10)
				{
					this.elapsedTimeSB.Append('0');
				}
				this.elapsedTimeSB.Append(elapsedTime.Minutes);
				this.elapsedTimeSB.Append(':');
				if (elapsedTime.Seconds<10)
				{
					this.elapsedTimeSB.Append('0');
				}
				this.elapsedTimeSB.Append(elapsedTime.Seconds);

				this.statusSB.Remove(0, this.statusSB.Length);
				this.statusSB.AppendFormat("[{0}] ", this.TestManager.State);
				this.statusSB.AppendFormat("[Started: {0}] ", this.TestManager.StartTimestamp);
				if (this.TestManager.State == TestManager.TestManagerStateEnum.Complete)
				{
					this.statusSB.AppendFormat("[Ended: {0}] ", this.TestManager.EndTimestamp);
				}
				this.statusSB.AppendFormat("[Elapsed: {0}] ", this.elapsedTimeSB.ToString());
				this.statusSB.AppendFormat("[Test Cases Run: {0}] ", this.TestManager.TestCasesCompleted);
				// For example, -1 shows "-1 (loop forever)", 0 shows "0 (no loop)" and 2 shows
				// "2hrs".
				this.statusSB.AppendFormat("[StopAfter: {0}{1}]\n", this.TestManager.StopAfter, (this.TestManager.StopAfter < 0 ? " (loop forever)" : (this.TestManager.StopAfter == 0 ? " (no loop)" : "hrs")));
				this.statusSB.AppendFormat("[TestFixtures] [{0} Queued] [Current: {1}]\n", this.TestManager.GetTestFixtureCount(), (this.TestManager.CurrentTestFixtureType == null ? "None" : this.TestManager.CurrentTestFixtureType.Name));
				// TestManager clears CurrentTestCase when a test completes, so "None" appears
				// between tests.
				this.statusSB.AppendFormat("[TestCases] [{0} Queued] [Current: {1}] [Args: {2}]\n", this.TestManager.GetTestCaseCount(), (this.TestManager.CurrentTestCase == null ? "None" : this.TestManager.CurrentTestCase.MethodInfo.Name), (this.TestManager.CurrentTestCase == null || this.TestManager.CurrentTestCase.Arg==null ? "None" : this.TestManager.CurrentTestCase.Arg.ToString()));

				GUILayout.Label(this.statusSB.ToString());
			}
		}
	}
}
