using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Pacing;
using Assets.Scripts.Props;
using UnityEngine;

/// <summary>
/// The room a round is played in: where the bomb, dossier and extra holdables spawn, its ceiling
/// light and the pacing actions it offers the pace maker.
/// </summary>
public class GameplayRoom : Room
{
	public HoldableSpawnPoint BombSpawnPosition;

	public HoldableSpawnPoint DossierSpawn;

	public List<HoldableSpawnPoint> HoldableSpawnPoints = new List<HoldableSpawnPoint>();

	public CeilingLight CeilingLight;

	public AlarmClock AlarmClock;

	/// <summary>
	/// A casing the bomb generator uses instead of its own; null for the default one.
	/// </summary>
	public GameObject BombPrefabOverride;

	public List<PacingAction> PacingActions = new List<PacingAction>();

	public void CombineStaticBatches()
	{
		StaticCombiner.CombineStatic(gameObject);
	}

	/// <summary>
	/// The room starts dark; the lights come on with the bomb's components.
	/// </summary>
	public override void SetInitialState()
	{
		UpdateQualityLevel();
		if (CeilingLight != null)
		{
			CeilingLight.TurnOff(false);
		}
	}

	public virtual void StartRound()
	{
		PopulatePacingActions();
	}

	public void ActivateCeilingLights()
	{
		if (CeilingLight != null)
		{
			CeilingLight.TurnOn(false);
		}
	}

	/// <summary>
	/// A clock still ringing when the round ends is silenced.
	/// </summary>
	public override void OnRoundEnd()
	{
		if (AlarmClock != null && AlarmClock.IsOn)
		{
			AlarmClock.TurnOff();
		}
	}

	protected virtual void PopulatePacingActions()
	{
		PacingActions.Clear();
		if (AlarmClock != null)
		{
			PacingActions.Add(new PacingAction("Turn on Alarm Clock", PaceEvent.Idle_DoingWell)
			{
				Action = AlarmClock.TurnOn
			});
		}
		if (CeilingLight != null)
		{
			PacingActions.Add(new PacingAction("Cut the lights", PaceEvent.Idle_DoingWell)
			{
				Action = delegate
				{
					StartCoroutine(CeilingLight.CutTheLightsRoutine());
				}
			});
		}
	}

	/// <summary>
	/// A room that needs another quality level than the player's setting sets it here.
	/// </summary>
	protected virtual void UpdateQualityLevel()
	{
	}
}
