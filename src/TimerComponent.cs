using TMPro;
using UnityEngine;

/// <summary>
/// The bomb's countdown. It runs at a rate that rises with strikes, raises TimerTick each whole
/// second and calls OnTimerExpired when it reaches zero.
/// </summary>
public class TimerComponent : MonoBehaviour
{
	public delegate void TimerTickEvent(int elapsed, int remaining);

	public TextMeshPro text;

	public Renderer LightGlow;

	public TimerTickEvent TimerTick;

	public System.Action OnTimerExpired;

	public float TimeRemaining { get; set; }

	public float TimeElapsed { get; protected set; }

	public bool IsUpdating { get; protected set; }

	protected float rate = 1f;

	public void StartTimer()
	{
		IsUpdating = true;
	}

	public void StopTimer()
	{
		IsUpdating = false;
	}

	public float GetRate()
	{
		return rate;
	}

	public void SetRate(float newRate)
	{
		rate = newRate;
	}

	protected void Update()
	{
		if (!IsUpdating)
		{
			return;
		}

		int lastElapsed = (int)TimeElapsed;
		float delta = Mathf.Min(Time.deltaTime * rate, TimeRemaining);
		TimeRemaining -= delta;
		TimeElapsed += delta;
		UpdateDisplay();

		if ((int)TimeElapsed != lastElapsed && TimerTick != null)
		{
			TimerTick((int)TimeElapsed, Mathf.CeilToInt(TimeRemaining));
		}

		if (TimeRemaining <= 0f)
		{
			IsUpdating = false;
			if (OnTimerExpired != null)
			{
				OnTimerExpired();
			}
		}
	}

	/// <summary>
	/// Minutes and seconds; under a minute, seconds and hundredths.
	/// </summary>
	public void UpdateDisplay()
	{
		if (TimeRemaining < 60f)
		{
			text.text = string.Format("{0:00}.{1:00}", (int)TimeRemaining, (int)((TimeRemaining % 1f) * 100f));
		}
		else
		{
			int seconds = Mathf.CeilToInt(TimeRemaining);
			text.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
		}
	}
}
