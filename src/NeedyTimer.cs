using UnityEngine;

/// <summary>
/// The countdown on a needy module. It warns when WarnTime is left, takes the warning back if time
/// is added above it again, and calls OnTimerExpire at zero.
/// </summary>
public class NeedyTimer : MonoBehaviour
{
	public delegate void TimerEvent();

	public NeedyTimerDisplay Display;

	public NeedyComponent ParentComponent;

	public float TotalTime;

	public float TimeRemaining;

	public float WarnTime = 5f;

	public TimerEvent OnTimerExpire;
	public TimerEvent OnTimerWarn;
	public TimerEvent OnTimerWarnOff;

	protected bool isRunning;
	protected bool isWarning;

	public void StartTimer()
	{
		isRunning = true;
		Display.On = true;
		Display.DisplayValue = Mathf.CeilToInt(TimeRemaining);
	}

	public void StopTimer()
	{
		isRunning = false;
		Display.On = false;
		SetWarning(false);
	}

	public void Reset()
	{
		TimeRemaining = TotalTime;
		SetWarning(false);
	}

	protected void Update()
	{
		if (!isRunning)
		{
			return;
		}

		TimeRemaining -= Time.deltaTime;
		if (TimeRemaining <= 0f)
		{
			TimeRemaining = 0f;
			Display.DisplayValue = 0;
			StopTimer();
			if (OnTimerExpire != null)
			{
				OnTimerExpire();
			}
			return;
		}

		Display.DisplayValue = Mathf.CeilToInt(TimeRemaining);
		SetWarning(TimeRemaining <= WarnTime);
	}

	protected void SetWarning(bool warning)
	{
		if (warning == isWarning)
		{
			return;
		}
		isWarning = warning;
		TimerEvent handler = warning ? OnTimerWarn : OnTimerWarnOff;
		if (handler != null)
		{
			handler();
		}
	}
}
