using System;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Platform;
using UnityEngine;

/// <summary>
/// The room before a round: where the binder, freeplay device, menu, manual and mod holdables
/// rest, with a second layout of rest points for VR.
/// </summary>
public class SetupRoom : Room
{
	[Serializable]
	public class SetupSpawnPoints
	{
		public HoldableSpawnPoint FreePlay;
		public HoldableSpawnPoint Bombs;
		public HoldableSpawnPoint Mods;
		public HoldableSpawnPoint Menu;
		public HoldableSpawnPoint Manual;
		public List<HoldableSpawnPoint> AdditionalSpawnPoints = new List<HoldableSpawnPoint>();
	}

	public SetupSpawnPoints SpawnPoints = new SetupSpawnPoints();
	public SetupSpawnPoints VRSpawnPoints;

	public FreeplayDevice FreeplayDevice;
	public ElevatorSwitch ElevatorSwitch;
	public BombBinder BombBinder;
	public ModManagerHoldable ModManagerHoldable;
	public MainMenu MainMenu;
	public ManualHoldable ManualHoldable;
	public TournamentWhiteboard TournamentWhiteboard;

	public GameObject[] StaticBatchObjects = new GameObject[0];

	/// <summary>
	/// The manual rests in the room only where the platform has an in-game manual to open (on PC,
	/// with the AllowInGameManual cheat); elsewhere the room holds none.
	/// </summary>
	protected void Awake()
	{
		if (ManualHoldable != null && AbstractPlatformUtil.Instance.GetInGameManualType() == AbstractPlatformUtil.InGameManualTypeEnum.None)
		{
			Destroy(ManualHoldable.gameObject);
			ManualHoldable = null;
		}
	}

	public SetupSpawnPoints CurrentSetupSpawnPoints
	{
		get
		{
			if (VRSpawnPoints != null && VRSpawnPoints.Bombs != null && AbstractPlatformUtil.Instance.IsVRMode())
			{
				return VRSpawnPoints;
			}
			return SpawnPoints;
		}
	}

	public void CombineStaticBatches()
	{
		StaticBatchingUtility.Combine(StaticBatchObjects, gameObject);
	}
}
