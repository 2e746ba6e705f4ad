/*
 * Answers a mod's bomb queries by hooking its KMBombInfo delegates to the Bomb found among this
 * object's parents, and relays bomb solve and detonation to the mod. Each query looks the bomb up
 * again, and without one the answers are 0, an empty list or null.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Events;

/// <summary>
/// Answers a mod's KMBombInfo from the bomb it sits on, and passes on the bomb's solve and
/// detonation.
/// </summary>
public class ModBombInfo : MonoBehaviour
{
	protected KMBombInfo proxy;

	protected void Awake()
	{
		proxy = GetComponent<KMBombInfo>();
		proxy.OnGetTime = delegate { return Bomb != null ? Bomb.GetTimer().TimeRemaining : 0f; };
		proxy.OnGetStrikes = delegate { return Bomb != null ? Bomb.NumStrikes : 0; };
		proxy.OnGetModuleNames = delegate { return GetModuleNames(false); };
		proxy.OnGetSolvedModuleNames = delegate { return GetModuleNames(true); };
		proxy.OnGetSerialNumber = delegate { return Bomb != null ? Bomb.WidgetManager.GetSerialNumber() : null; };
		BombEvents.OnBombSolved += OnBombSolved;
		// Added in Awake and removed in OnDestroy, so the mod still hears these events while the
		// object is disabled.
		BombEvents.OnBombDetonated += OnBombDetonated;
	}

	protected void OnDestroy()
	{
		BombEvents.OnBombSolved -= OnBombSolved;
		BombEvents.OnBombDetonated -= OnBombDetonated;
	}

	protected Bomb Bomb
	{
		get { return GetComponentInParent<Bomb>(); }
	}

	protected List<string> GetModuleNames(bool solvedOnly)
	{
		List<string> names = new List<string>();
		if (Bomb == null)
		{
			return names;
		}
		foreach (BombComponent component in Bomb.BombComponents)
		{
			// Only solvable components count: with three solvable modules, one of them solved, the
			// solved list holds one name and the full list three.
			if (component.IsSolvable && (!solvedOnly || component.IsSolved))
			{
				names.Add(component.GetModuleDisplayName());
			}
		}
		return names;
	}

	protected void OnBombSolved()
	{
		if (proxy.OnBombSolved != null)
		{
			proxy.OnBombSolved();
		}
	}

	protected void OnBombDetonated()
	{
		if (proxy.OnBombExploded != null)
		{
			proxy.OnBombExploded();
		}
	}
}
