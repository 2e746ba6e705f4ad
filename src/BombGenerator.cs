using System.Collections.Generic;
using Assets.Scripts.Missions;
using log4net;
using UnityEngine;

/// <summary>
/// Builds a bomb from a generator setting. Everything drawn at random follows the seed, so the
/// same setting and seed give the same bomb: the component types from each pool, the slots they
/// take, the timer's slot and the widgets. The modules' own set-up also draws from the seeded
/// engine random.
/// </summary>
public class BombGenerator : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger(typeof(BombGenerator));

	public GameObject BombPrefab;

	/// <summary>
	/// A room may bring its own casing; when set it replaces BombPrefab.
	/// </summary>
	public GameObject BombPrefabOverride;

	public TimerComponent TimerPrefab;

	/// <summary>
	/// The module prefabs; each is chosen by the ComponentType set on it.
	/// </summary>
	public List<BombComponent> ComponentPrefabs = new List<BombComponent>();

	public Bomb CreateBomb(GeneratorSetting generatorSetting, HoldableSpawnPoint spawnPoint, int seed, BombTypeEnum bombType)
	{
		logger.InfoFormat("Generating bomb with seed {0}", seed);
		System.Random rand = new System.Random(seed);
		Random.InitState(seed);

		GameObject casing = BombPrefabOverride != null ? BombPrefabOverride : BombPrefab;
		GameObject bombGO = Instantiate(casing, spawnPoint.transform.position, spawnPoint.transform.rotation);
		bombGO.transform.parent = spawnPoint.transform.parent;
		Bomb bomb = bombGO.GetComponent<Bomb>();
		bomb.Seed = seed;
		bomb.NumStrikesToLose = generatorSetting.NumStrikes;

		FloatingHoldable holdable = bomb.GetComponent<FloatingHoldable>();
		if (holdable != null && spawnPoint.HoldableTarget != null)
		{
			holdable.HoldableTarget = spawnPoint.HoldableTarget;
		}

		// The edgework comes first, so modules that read it find it in place.
		bomb.WidgetManager.CreateWidgets(rand);

		// A mod module type is built from the loaded mods' module of that ID.
		List<BombComponent> prefabs = new List<BombComponent>();
		foreach (ComponentPool pool in generatorSetting.ComponentPools)
		{
			for (int i = 0; i < pool.Count; i++)
			{
				int pick = rand.Next(pool.ComponentTypes.Count + pool.ModTypes.Count);
				if (pick < pool.ComponentTypes.Count)
				{
					ComponentTypeEnum type = pool.ComponentTypes[pick];
					BombComponent prefab = ComponentPrefabs.Find(p => p.ComponentType == type);
					if (prefab == null)
					{
						logger.ErrorFormat("No module prefab for component type {0}", type);
						continue;
					}
					prefabs.Add(prefab);
				}
				else
				{
					string modType = pool.ModTypes[pick - pool.ComponentTypes.Count];
					BombComponent prefab = ModManager.Instance.GetModule(modType);
					if (prefab == null)
					{
						logger.WarnFormat("Mod module {0} is not loaded", modType);
						continue;
					}
					prefabs.Add(prefab);
				}
			}
		}

		List<BombFace> faces = generatorSetting.FrontFaceOnly ? bomb.Faces.GetRange(0, 1) : bomb.Faces;
		List<KeyValuePair<BombFace, BombFace.ComponentSpawnPoint>> slots = new List<KeyValuePair<BombFace, BombFace.ComponentSpawnPoint>>();
		foreach (BombFace face in faces)
		{
			Selectable faceSelectable = face.GetComponent<Selectable>();
			if (faceSelectable != null)
			{
				faceSelectable.Children = new Selectable[face.Anchors.Count];
			}
			foreach (BombFace.ComponentSpawnPoint point in face.ComponentSpawnPoints)
			{
				slots.Add(new KeyValuePair<BombFace, BombFace.ComponentSpawnPoint>(face, point));
			}
		}
		if (prefabs.Count + 1 > slots.Count)
		{
			logger.ErrorFormat("{0} components and the timer need more than the casing's {1} slots", prefabs.Count, slots.Count);
		}

		// The timer takes one of the front face's timer slots.
		BombFace.ComponentSpawnPoint timerPoint = faces[0].TimerSpawnPoints[rand.Next(faces[0].TimerSpawnPoints.Count)];
		slots.RemoveAll(slot => slot.Value.Transform == timerPoint.Transform);
		TimerComponent timer = Instantiate(TimerPrefab, timerPoint.Transform.position, timerPoint.Transform.rotation);
		timer.transform.parent = timerPoint.Transform;
		timer.TimeRemaining = generatorSetting.TimeLimit;
		timer.UpdateDisplay();

		foreach (BombComponent prefab in prefabs)
		{
			if (slots.Count == 0)
			{
				break;
			}
			int slotIndex = rand.Next(slots.Count);
			KeyValuePair<BombFace, BombFace.ComponentSpawnPoint> slot = slots[slotIndex];
			slots.RemoveAt(slotIndex);
			AddComponent(bomb, prefab, slot.Key, slot.Value);
		}

		return bomb;
	}

	protected void AddComponent(Bomb bomb, BombComponent prefab, BombFace face, BombFace.ComponentSpawnPoint point)
	{
		BombComponent component = Instantiate(prefab, point.Transform.position, point.Transform.rotation);
		component.transform.parent = point.Transform;
		component.Bomb = bomb;
		component.OnStrike = bomb.OnStrike;
		component.OnPass = bomb.OnPass;
		bomb.BombComponents.Add(component);

		Selectable faceSelectable = face.GetComponent<Selectable>();
		Selectable selectable = component.GetComponent<Selectable>();
		if (faceSelectable != null && selectable != null)
		{
			selectable.Parent = faceSelectable;
			faceSelectable.Children[point.SelectableIndex] = selectable;
			if (faceSelectable.ChildRowLength > 0)
			{
				selectable.x = point.SelectableIndex % faceSelectable.ChildRowLength;
				selectable.y = point.SelectableIndex / faceSelectable.ChildRowLength;
			}
		}
	}
}
