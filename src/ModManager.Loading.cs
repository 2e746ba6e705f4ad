using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Mods;
using Assets.Scripts.Platform;

/// <summary>
/// The loaded mods and what they add to the rooms (the part of ModManager that needs Mod and the
/// game's holdables).
/// </summary>
public partial class ModManager
{
	public List<Mod> LoadedMods = new List<Mod>();

	/// <summary>
	/// Mods take part in the game only where the platform supports them and once some are loaded.
	/// </summary>
	public bool AreModsEnabled()
	{
		return AbstractPlatformUtil.Instance.AreModsSupported() && LoadedMods.Count > 0;
	}

	/// <summary>
	/// Loads every installed mod that is not disabled: settings, assemblies, then each bundle. A
	/// mod already loaded is skipped, and one disabled since it was loaded is unloaded.
	/// </summary>
	public void LoadMods()
	{
		foreach (ModInfo info in GetInstalledModInfos())
		{
			Mod loaded = LoadedMods.Find(m => m.ModID == info.ID);
			if (IsModDisabled(info.FilePath))
			{
				logger.InfoFormat("Mod \"{0}\" is disabled", info.ID);
				if (loaded != null)
				{
					UnloadMod(loaded);
				}
				continue;
			}
			if (loaded != null)
			{
				continue;
			}
			Mod mod = Mod.LoadMod(info.FilePath, info.Source);
			if (mod == null)
			{
				continue;
			}
			foreach (string bundlePath in mod.GetAssetBundlePaths())
			{
				AssetBundle bundle = AssetBundle.LoadFromFile(bundlePath);
				if (bundle != null)
				{
					mod.LoadBundle(bundle);
				}
			}
			LoadedMods.Add(mod);
		}
		RefreshModContent();
	}

	/// <summary>
	/// Takes out what one loaded mod added and forgets it.
	/// </summary>
	public void UnloadMod(Mod mod)
	{
		mod.Unload();
		mod.RemoveServiceObjects();
		LoadedMods.Remove(mod);
		RefreshModContent();
	}

	/// <summary>
	/// Recounts the module IDs and the largest casing over the loaded mods.
	/// </summary>
	protected void RefreshModContent()
	{
		loadedModuleIDs.Clear();
		maximumModules = 0;
		maximumModulesFrontFace = 0;
		foreach (Mod mod in LoadedMods)
		{
			foreach (KMBombModule module in mod.GetModObjects<KMBombModule>())
			{
				loadedModuleIDs.Add(module.ModuleType);
			}
			foreach (KMNeedyModule module in mod.GetModObjects<KMNeedyModule>())
			{
				loadedModuleIDs.Add(module.ModuleType);
			}
			foreach (ModBomb bomb in mod.GetModObjects<ModBomb>())
			{
				maximumModules = Math.Max(maximumModules, bomb.GetMaximumModules());
				maximumModulesFrontFace = Math.Max(maximumModulesFrontFace, bomb.GetMaximumModulesFrontFace());
			}
		}
	}

	/// <summary>
	/// The loaded mods' module (regular or needy) with that module ID; null when none has it.
	/// </summary>
	public BombComponent GetModule(string moduleID)
	{
		foreach (Mod mod in LoadedMods)
		{
			foreach (ModBombComponent module in mod.GetModObjects<ModBombComponent>())
			{
				if (module.GetComponent<KMBombModule>().ModuleType == moduleID)
				{
					return module;
				}
			}
			foreach (ModNeedyComponent module in mod.GetModObjects<ModNeedyComponent>())
			{
				if (module.GetComponent<KMNeedyModule>().ModuleType == moduleID)
				{
					return module;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The loaded mods' holdables; they are offered in the setup room and the gameplay room alike.
	/// </summary>
	public List<ModHoldable> GetSetupRoomHoldables()
	{
		return GetModHoldables();
	}

	public List<ModHoldable> GetGameplayRoomHoldables()
	{
		return GetModHoldables();
	}

	protected List<ModHoldable> GetModHoldables()
	{
		List<ModHoldable> holdables = new List<ModHoldable>();
		foreach (Mod mod in LoadedMods)
		{
			holdables.AddRange(mod.GetModObjects<ModHoldable>());
		}
		return holdables;
	}
}
