using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using Newtonsoft.Json;
using UnityEngine;
using Assets.Scripts.Mods;
using Assets.Scripts.Mods.Mission;
using Assets.Scripts.Settings;

/// <summary>
/// Keeps the mods found and loaded, and what they add to the game. Mods are looked for in the
/// "mods" folder under the persistent data path, one folder per mod with its modInfo.json. No mod
/// is loaded until the mod manager loads them (LoadMods), and a folder named in the player's mod
/// settings as disabled is skipped.
/// </summary>
public partial class ModManager
{
	/// <summary>
	/// The quality level rooms that hold mod assets run at, whatever the user setting.
	/// </summary>
	public const int MOD_QUALITY_INDEX = 2;
	public const string MODS_FOLDER_NAME = "mods";

	protected static ILog logger = LogManager.GetLogger(typeof(ModManager));

	protected static ModManager instance;

	public static ModManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ModManager();
			}
			return instance;
		}
	}

	/// <summary>
	/// A sound group's clips and voice count, kept so a mod's override can be undone. A struct, so
	/// a missing backup has null Clips.
	/// </summary>
	public struct SoundOverride
	{
		public int VoiceCount;
		public List<AudioClip> Clips;
	}

	public List<ModMission> ModMissions = new List<ModMission>();
	public List<ModTableOfContentsMetaData> ModMissionToCs = new List<ModTableOfContentsMetaData>();

	/// <summary>
	/// Module IDs of the bomb modules the loaded mods provide.
	/// </summary>
	protected List<string> loadedModuleIDs = new List<string>();

	/// <summary>
	/// Module count of the largest bomb casing a loaded mod adds; 0 with no mod casing.
	/// </summary>
	protected int maximumModules;
	protected int maximumModulesFrontFace;

	protected Dictionary<KMSoundOverride.SoundEffect, SoundOverride> soundOverrideBackups = new Dictionary<KMSoundOverride.SoundEffect, SoundOverride>();

	public static string ModsFolderPath
	{
		get { return Path.Combine(Application.persistentDataPath, MODS_FOLDER_NAME); }
	}

	/// <summary>
	/// The folders in the mods folder that hold a readable mod info file, in name order.
	/// </summary>
	public List<ModInfo> GetInstalledModInfos()
	{
		List<ModInfo> infos = new List<ModInfo>();
		if (!Directory.Exists(ModsFolderPath))
		{
			return infos;
		}
		string[] dirs = Directory.GetDirectories(ModsFolderPath);
		Array.Sort(dirs, StringComparer.Ordinal);
		foreach (string dir in dirs)
		{
			ModInfo info = GetModInfoFromPath(dir, ModInfo.ModSourceEnum.Local);
			if (info != null)
			{
				infos.Add(info);
			}
		}
		return infos;
	}

	public bool ModsFound()
	{
		return GetInstalledModInfos().Count > 0;
	}

	public bool ShouldShowModBrochure()
	{
		return ModsFound();
	}

	/// <summary>
	/// Null when the folder has no mod info file or it cannot be read.
	/// </summary>
	public ModInfo GetModInfoFromPath(string path, ModInfo.ModSourceEnum source)
	{
		string infoPath = Path.Combine(path, ModInfo.MOD_INFO_FILE);
		if (!File.Exists(infoPath))
		{
			return null;
		}
		try
		{
			ModInfo info = JsonConvert.DeserializeObject<ModInfo>(File.ReadAllText(infoPath));
			if (info == null || string.IsNullOrEmpty(info.ID))
			{
				logger.WarnFormat("Mod info at \"{0}\" has no ID", infoPath);
				return null;
			}
			info.FilePath = path;
			info.Source = source;
			return info;
		}
		catch (JsonException ex)
		{
			logger.WarnFormat("Mod info at \"{0}\" could not be read: {1}", infoPath, ex.Message);
			return null;
		}
	}

	public bool IsModDisabled(string path)
	{
		Assets.Scripts.Settings.ModSettings settings = ModSettingsManager.Instance.ModSettings;
		return settings != null && Array.IndexOf(settings.DisabledModPaths, path) >= 0;
	}

	public bool HasModule(string moduleID)
	{
		return loadedModuleIDs.Contains(moduleID);
	}

	public int GetMaximumModules()
	{
		return maximumModules;
	}

	public int GetMaximumModulesFrontFace()
	{
		return maximumModulesFrontFace;
	}

	/// <summary>
	/// Only the first backup of an effect is kept: that is the game's own sound, and a second mod's
	/// override must not replace it.
	/// </summary>
	public void BackupSoundOverride(KMSoundOverride.SoundEffect effect, SoundOverride original)
	{
		if (!soundOverrideBackups.ContainsKey(effect))
		{
			soundOverrideBackups.Add(effect, original);
		}
	}

	public SoundOverride GetSoundOverrideBackup(KMSoundOverride.SoundEffect effect)
	{
		SoundOverride backup;
		soundOverrideBackups.TryGetValue(effect, out backup);
		return backup;
	}
}
