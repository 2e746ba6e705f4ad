using System.Collections.Generic;
using Assets.Scripts.Events;
using Assets.Scripts.Records;
using log4net;
using UnityEngine;

/// <summary>
/// A generated bomb: its faces, components, timer and widgets. It counts strikes, speeds the timer
/// up with each one, and ends the round: solved when every solvable component passes, exploded on
/// the last allowed strike or when the timer runs out.
/// </summary>
public class Bomb : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger(typeof(Bomb));

	/// <summary>
	/// Each strike makes the timer run this much faster.
	/// </summary>
	public const float RATE_PER_STRIKE = 0.25f;

	public List<BombFace> Faces;

	public WidgetManager WidgetManager;

	public List<BombComponent> BombComponents = new List<BombComponent>();

	public int Seed;

	public int NumStrikes;

	public int NumStrikesToLose = 3;

	public bool HasDetonated { get; protected set; }

	protected TimerComponent timer;

	public TimerComponent GetTimer()
	{
		if (timer == null)
		{
			timer = GetComponentInChildren<TimerComponent>(true);
		}
		return timer;
	}

	public BombFace GetFace(FaceEnum face)
	{
		return (face == FaceEnum.Rear && Faces.Count > 1) ? Faces[1] : Faces[0];
	}

	protected void Start()
	{
		GetTimer().OnTimerExpired += OnTimerExpired;
	}

	public void ActivateComponents()
	{
		foreach (BombComponent component in BombComponents)
		{
			component.Activate();
		}
	}

	public int GetSolvableComponentCount()
	{
		return BombComponents.FindAll(component => component.IsSolvable).Count;
	}

	public int GetSolvedComponentCount()
	{
		return BombComponents.FindAll(component => component.IsSolvable && component.IsSolved).Count;
	}

	public bool IsSolved()
	{
		return GetSolvedComponentCount() >= GetSolvableComponentCount();
	}

	/// <summary>
	/// Returns true when this strike explodes the bomb.
	/// </summary>
	public bool OnStrike(BombComponent source)
	{
		if (HasDetonated)
		{
			return false;
		}

		NumStrikes++;
		logger.InfoFormat("Strike {0} of {1} from {2}", NumStrikes, NumStrikesToLose, source.name);
		GetTimer().SetRate(1f + RATE_PER_STRIKE * NumStrikes);

		if (NumStrikes >= NumStrikesToLose)
		{
			Detonate(GameResultEnum.ExplodedDueToStrikes);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true when this pass solves the bomb.
	/// </summary>
	public bool OnPass(BombComponent source)
	{
		if (HasDetonated || !IsSolved())
		{
			return false;
		}

		logger.Info("Bomb solved");
		GetTimer().StopTimer();
		if (BombEvents.OnBombSolved != null)
		{
			BombEvents.OnBombSolved();
		}
		SceneManager.Instance.GameplayState.OnBombSolved();
		return true;
	}

	protected void OnTimerExpired()
	{
		Detonate(GameResultEnum.ExplodedDueToTime);
	}

	protected void Detonate(GameResultEnum result)
	{
		if (HasDetonated)
		{
			return;
		}

		logger.InfoFormat("Bomb detonated: {0}", result);
		HasDetonated = true;
		GetTimer().StopTimer();
		RecordManager.Instance.SetResult(result, GetTimer().TimeElapsed, SceneManager.Instance.GameplayState.GetElapsedRealTime());
		if (BombEvents.OnBombDetonated != null)
		{
			BombEvents.OnBombDetonated();
		}
		SceneManager.Instance.GameplayState.OnDetonate();
	}
}
