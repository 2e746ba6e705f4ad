/*
 * Represents one mod folder on disk and moves its content into the running game. The constructor
 * collects PDF manual paths and fills a map from mod-facing KM component types to game-side
 * replacement types. LoadMod then reads the mod's info and, only if that is found, copies the
 * default settings and loads the folder's DLLs, loading the one named after ModID last. LoadBundle
 * walks a loaded asset bundle: it attaches replacement components, applies sound overrides, points
 * settings components at the copied file, swaps shaders, and registers missions, tables of
 * contents and audio clips with ModManager and MasterAudio. The groups, overrides, missions and
 * tables of contents it records are what Unload removes and Reload re-adds, so LoadBundle must run
 * before either.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using UnityEngine;
using DarkTonic.MasterAudio;
using Assets.Scripts.Mods.Mission;
using Assets.Scripts.Mods;

public class Mod
{
	/// <summary>
	/// Set only by LoadModInfo and null until then. It is also the prefix for the logger name, the
	/// settings file name, the sound group names and the mod's own assembly file name.
	/// </summary>
	public string ModID { get; protected set; }
	public string Title { get; protected set; }
	/// <summary>
	/// Root GameObjects of every bundle passed to LoadBundle, in load order; GetModObjects searches
	/// these.
	/// </summary>
	public List<GameObject> ModObjects { get; protected set; }
	/// <summary>
	/// Full paths of .pdf files found by CheckModManuals in Manual/Modules; the two lists below are
	/// filled the same way from Manual/NeedyModules and Manual/Appendix.
	/// </summary>
	public List<string> ModuleManualPaths = new List<string>();
	public List<string> NeedyModuleManualPaths = new List<string>();
	public List<string> AppendixManualPaths = new List<string>();

	/// <summary>
	/// Assigned only by LoadModInfo, so every method that logs needs that call to have succeeded
	/// first.
	/// </summary>
	protected ILog logger;
	/// <summary>
	/// Keyed by the exact runtime type of a component found in a bundle. The value is the component
	/// type LoadBundle adds next to it, so a subclass of a KM type gets no replacement.
	/// </summary>
	protected Dictionary<Type, Type> modTypeMap = new Dictionary<Type, Type>();
	/// <summary>
	/// File under the persistent data path, set by LoadModSettings and handed to every
	/// KMModSettings in LoadBundle.
	/// </summary>
	protected string modSettingsPath;
	protected string modDirectory;
	/// <summary>
	/// Taken from the mod info; ReplaceShaders compares it with the game's Unity version.
	/// </summary>
	protected string modUnityVersion;
	/// <summary>
	/// Filled only through AddServiceObject and destroyed by RemoveServiceObjects; Unload and
	/// Reload leave it alone.
	/// </summary>
	protected List<GameObject> serviceObjects = new List<GameObject>();
	/// <summary>
	/// Maps a group name of the form ModID_clipname to its clip, so AddSoundGroups can rebuild the
	/// group and RemoveSoundGroups can delete it.
	/// </summary>
	protected Dictionary<string, AudioClip> soundGroups = new Dictionary<string, AudioClip>();
	protected List<KMSoundOverride> soundOverrides = new List<KMSoundOverride>();
	protected List<ModTableOfContentsMetaData> tocs = new List<ModTableOfContentsMetaData>();
	protected List<ModMission> missions = new List<ModMission>();
	
	/// <summary>
	/// Only scans manuals and fills the type map. ModID, Title and the logger stay unset until
	/// LoadModInfo runs, and LoadMod keeps that order.
	/// </summary>
	public Mod(string dir)
	{
		ModObjects = new List<GameObject>();
		modDirectory = dir;
		CheckModManuals();
		AddModTypes();
	}

	public string GetModPath()
	{
		return modDirectory;
	}

	/// <summary>
	/// Each subfolder is scanned without recursion, and missing folders are skipped silently. The
	/// test lowercases the whole path, so "Guide.PDF" is kept but "guide.pdf.txt" is not. The lists
	/// are never cleared, so a second call adds the same paths again.
	/// </summary>
	protected void CheckModManuals()
	{
		if(Directory.Exists(modDirectory + "/Manual"))
		{
			if(Directory.Exists(modDirectory + "/Manual/Modules"))
			{
				string[] moduleManualFiles = Directory.GetFiles (modDirectory + "/Manual/Modules");
				for (int i = 0; i < moduleManualFiles.Length; i++)
				{
					if (moduleManualFiles [i].ToLower ().EndsWith (".pdf")) {
						ModuleManualPaths.Add (moduleManualFiles [i]);
					}
				}
			}
			if (Directory.Exists(modDirectory + "/Manual/NeedyModules")) {
				string[] needyModuleManualFiles = Directory.GetFiles (modDirectory + "/Manual/NeedyModules");
				for (int i = 0; i < needyModuleManualFiles.Length; i++)
				{
					if (needyModuleManualFiles [i].ToLower ().EndsWith (".pdf")) {
						NeedyModuleManualPaths.Add (needyModuleManualFiles [i]);
					}
				}
			}
			if (Directory.Exists(modDirectory + "/Manual/Appendix")) {
				string[] appendixManualFiles = Directory.GetFiles (modDirectory + "/Manual/Appendix");
				for (int i = 0; i < appendixManualFiles.Length; i++)
				{
					if (appendixManualFiles [i].ToLower ().EndsWith (".pdf")) {
						AppendixManualPaths.Add (appendixManualFiles [i]);
					}
				}
			}
		}
	}

	/// <summary>
	/// Returns false and sets nothing when ModManager has no info for this directory.
	/// </summary>
	protected bool LoadModInfo(ModInfo.ModSourceEnum source)
	{
		ModInfo modInfo = ModManager.Instance.GetModInfoFromPath(modDirectory, source);

		if (modInfo != null)
		{
			ModID = modInfo.ID;
			Title = modInfo.Title;
			modUnityVersion = modInfo.UnityVersion;

			logger = LogManager.GetLogger("Mod-" + ModID);
			((log4net.Repository.Hierarchy.Logger)logger.Logger).Level = ((log4net.Repository.Hierarchy.Logger)LogManager.GetLogger("Mod").Logger).Level;
			logger.InfoFormat("Mod at path \"{0}\" has ID:\"{1}\"", modDirectory, ModID);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so this can run only once per instance; the
	/// constructor is its one caller.
	/// </summary>
	protected void AddModTypes()
	{
		modTypeMap.Add(typeof(KMBomb), typeof(ModBomb));
		modTypeMap.Add(typeof(KMBombModule), typeof(ModBombComponent));
		modTypeMap.Add(typeof(KMNeedyModule), typeof(ModNeedyComponent));
		modTypeMap.Add(typeof(KMBombInfo), typeof(ModBombInfo));
		modTypeMap.Add(typeof(KMGameCommands), typeof(ModGameCommands));
		modTypeMap.Add(typeof(KMGameplayRoom), typeof(ModGameplayRoom));
		modTypeMap.Add(typeof(KMSetupRoom), typeof(ModSetupRoom));
		modTypeMap.Add(typeof(KMHighlightable), typeof(ModHighlightable));
		modTypeMap.Add(typeof(KMSelectable), typeof(ModSelectable));
		modTypeMap.Add(typeof(KMAudio), typeof(ModAudio));
		modTypeMap.Add(typeof(KMService), typeof(ModService));
		modTypeMap.Add(typeof(KMWidget), typeof(ModWidget));
		modTypeMap.Add(typeof(KMGameInfo), typeof(ModGameInfo));
		modTypeMap.Add(typeof(KMGamepad), typeof(ModGamepad));
		modTypeMap.Add(typeof(KMModSettings), typeof(ModSettings));
		modTypeMap.Add(typeof(KMHoldable), typeof(ModHoldable));
	}

	/// <summary>
	/// Returns null only when the mod info is missing. Failures while loading settings or
	/// assemblies are logged and swallowed, so a non-null mod may still have loaded no assemblies.
	/// </summary>
	public static Mod LoadMod(string path, ModInfo.ModSourceEnum source)
	{
		Mod mod = new Mod(path);
		bool success = mod.LoadModInfo(source);

		if(success)
		{
			mod.LoadSettingsAndAssemblies();
			return mod;
		}

		return null;
	}

	/// <summary>
	/// Settings come first, so modSettingsPath is set even if an assembly load later throws.
	/// </summary>
	public void LoadSettingsAndAssemblies()
	{
		try
		{
			LoadModSettings();
			LoadModAssemblies();
			logger.InfoFormat("Load of settings and assemblies for mod \"{0}\" complete.", modDirectory);
		}
		catch(Exception ex)
		{
			logger.ErrorFormat("Load of settings and assemblies for mod \"{0}\" failed: {1}", modDirectory, ex.Message);
		}
	}

	/// <summary>
	/// The pass over *.dll files is top-level only. The DLL whose name equals ModID is skipped in
	/// the first loop and loaded after it, so every other assembly in the folder is already loaded
	/// by then.
	/// </summary>
	protected void LoadModAssemblies()
	{
		logger.Info("Loading assemblies...");
		var filePaths = Directory.GetFiles(modDirectory, "*.dll");
		foreach (var filePath in filePaths)
		{
			string fileName = Path.GetFileNameWithoutExtension(filePath);
			// string.Equals is ordinal and case-sensitive, so only a file name that matches ModID
			// exactly is held back for the second step.
			if (fileName.Equals(ModID)) continue;

			logger.InfoFormat("Loading \"{0}\"...", filePath);
			var bytes = File.ReadAllBytes(filePath);
			System.Reflection.Assembly.Load(bytes);
		}
		
		// Now look for mod assembly that shares ModID name
		string modAssemblyPath = Path.Combine(modDirectory, ModID + ".dll");
		if (File.Exists(modAssemblyPath))
		{
			logger.InfoFormat("Loading mod assembly \"{0}\"", modAssemblyPath);
			var bytes = File.ReadAllBytes(modAssemblyPath);
			System.Reflection.Assembly.Load(bytes);
		}
		else
		{
			logger.InfoFormat("No mod assembly ({0}) found for \"{1}\"", modAssemblyPath, ModID);
		}
	}

	/// <summary>
	/// Returns top-level *.bundle files only; the caller loads them and passes each to LoadBundle.
	/// </summary>
	public List<string> GetAssetBundlePaths()
	{
		var assetBundlePaths = new List<string>();
		var filePaths = Directory.GetFiles(modDirectory, "*.bundle");
		foreach(var filePath in filePaths)
		{
			assetBundlePaths.Add(filePath);
		}
		return assetBundlePaths;
	}

	/// <summary>
	/// Copies the default modSettings.json once into the persistent folder as
	/// "&lt;ModID&gt;-settings.txt". An existing copy is never overwritten, so edits to it survive
	/// later loads. When the mod has no default file, nothing is copied, but modSettingsPath is
	/// still set and the folder is still created.
	/// </summary>
	protected void LoadModSettings()
	{
		string modSettingsOriginalPath = modDirectory + "/modSettings.json";
		string settingsBasePath = Application.persistentDataPath + "/Modsettings/";
		modSettingsPath = settingsBasePath + ModID + "-settings.txt";

		if(!Directory.Exists(settingsBasePath))
		{
			Directory.CreateDirectory(settingsBasePath);
		}
		if(!File.Exists(modSettingsOriginalPath))
		{
			return;
		}
		if(!File.Exists(modSettingsPath))
		{
			File.Copy(modSettingsOriginalPath, modSettingsPath);
		}
	}

	/// <summary>
	/// Handles each material slot in one of three ways. If the game already has a shader with the
	/// same name, the game's shader is used. If the mod's Unity version is unknown or differs, a
	/// name from KMMaterialInfo, a text shader or a fallback shader is used. Otherwise the mod's
	/// shader is kept as custom.
	/// </summary>
	protected void ReplaceShaders(GameObject gameObject)
	{
		logger.Info("Replacing shaders...");
		logger.InfoFormat("ModUnityVersion: {0} Game: {1}", modUnityVersion == null ? "Not set" : modUnityVersion, Application.unityVersion);

		foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
		{
			// Counts every slot, null ones included, so it stays aligned with
			// KMMaterialInfo.ShaderNames by position.
			int i = 0;
			foreach (Material material in renderer.sharedMaterials)
			{
				if (material != null && material.shader != null)
				{
					if (Shader.Find(material.shader.name) != null)
					{
						// If the game has the requested shader in its asset pool, replace the mod's shader with the game's shader
						Shader gameShader = Shader.Find(material.shader.name);
						logger.DebugFormat ("[{0}] Replacing mod shader {1} ({2}) with local {3} ({4})", material.name, material.shader.name, material.shader.GetInstanceID (), gameShader.name, gameShader.GetInstanceID ());
						material.shader = Shader.Find(material.shader.name);
					}
					else if(modUnityVersion == null || !modUnityVersion.StartsWith(Application.unityVersion.Substring(0, 3)))
                    {
						// If the mod targets a different unity version from the game, it shouldn't refer to shader assets by name
						// Instead, we'll read the game's shader from a KMMaterialInfo attached to the gameObject, containing the names used by the assetBundle's original shaders
						if (renderer.gameObject.GetComponent<KMMaterialInfo>() != null)
                        {
							// The mod's KMMaterialInfo must list a shader name for each material
							// slot, in slot order.
							string gameShaderName = renderer.gameObject.GetComponent<KMMaterialInfo>().ShaderNames[i];
							Shader gameShader = Shader.Find(gameShaderName);
							logger.DebugFormat("[{0}] Mod shader {1} not found. Replacing with local shader using KMMaterialInfo name: {2}", material.name, material.shader.name, gameShaderName);
							material.shader = gameShader;

							// If we're still using the internal error shader, it means that the KMMaterialInfo specifies one of the mod's shaders.
							// This is actually probable for basegame modules too, due to unity naming some shaders slightly differently between platforms and 2019/2021 versions
							if(material.shader.name == "Hidden/InternalErrorShader")
                            {
								logger.DebugFormat("[{0}] Shader specified by KMMaterialInfo not found. Falling back to DiffuseTint.", material.name);
								material.shader = Shader.Find("KT/Mobile/DiffuseTint");
							}
						} else if(renderer.gameObject.GetComponent<TextMesh>() != null) {
							Shader gameShader = Shader.Find("GUI/KT 3D Text");
							logger.DebugFormat("[{0}] Mod shader {1} not found. Replacing with local default text shader: {2}", material.name, material.shader.name, gameShader.name);
							material.shader = gameShader;
						} else
                        {
							Shader gameShader = Shader.Find("KT/Mobile/DiffuseTint");
							logger.DebugFormat("[{0}] Mod shader {1} not found. Replacing with local fallback shader: {2}", material.name, material.shader.name, gameShader.name);
							material.shader = gameShader;
						}
					} else
                    {
						// If the mod targeted the same unity version the game is using and the game doesn't have the requested shader, it's a custom shader
						logger.DebugFormat("[{0}] Mod shader {1} ({2}) could not be found locally. Must be custom.", material.name, material.shader.name, material.shader.GetInstanceID());
					}
				}
				else if (material == null)
				{
					logger.DebugFormat("Material is null for renderer: {0}", renderer.name);
				} else
                {
					logger.DebugFormat("[{0}] Shader is null!", material.name);
				}
				i++;
			}
		}

		// Since due to shader replacements everything should use the game's shader pool
		// We have to exclude all meshes individually from the texture pack
		foreach (MeshFilter filter in gameObject.GetComponentsInChildren<MeshFilter>(true))
		{
			// One component is added per MeshFilter, including ones on inactive children.
			ExcludeFromTexturePack excludeFromTexturePack = filter.gameObject.AddComponent<ExcludeFromTexturePack>();
			excludeFromTexturePack.ExcludeFromRuntime = true;
		}
	}

	/// <summary>
	/// Processes each root GameObject in turn. It tags the object with ModSource, adds replacement
	/// components, records sound overrides, sets settings paths and replaces shaders, and only then
	/// adds the object to ModObjects. Missions, tables of contents and clips are registered
	/// afterwards. It needs LoadModInfo and LoadModSettings to have run, for ModID, the logger and
	/// modSettingsPath.
	/// </summary>
	public void LoadBundle(AssetBundle bundle)
	{
		logger.Info("Loading GameObjects...");
		GameObject[] objects = bundle.LoadAllAssets<GameObject>();
		foreach(GameObject gameObject in objects)
		{
			logger.DebugFormat("Loading GameObject: {0}", gameObject.name);
			ModSource source = gameObject.AddComponent<ModSource>();
			source.ModName = ModID;

			// Replace certain scripts with ModScripts
			MonoBehaviour[] monoBehaviours = gameObject.GetComponentsInChildren<MonoBehaviour>(true);
			foreach(MonoBehaviour monoBehaviour in monoBehaviours)
			{
				// Null entries are skipped before GetType is called on them.
				if (monoBehaviour == null)
				{
					continue;
				}

				Type replacementType;
				bool success = modTypeMap.TryGetValue(monoBehaviour.GetType(), out replacementType);
				if(success)
				{
					// The replacement goes on the same GameObject and the KM component stays;
					// replacements such as ModHighlightable, ModHoldable and ModGamepad read that
					// proxy with GetComponent in their Awake.
					monoBehaviour.gameObject.AddComponent(replacementType);

					if(replacementType == typeof(ModAudio))
                    {
						// ModAudio is the only one that needs to double check the mod name because it can play sounds.
						monoBehaviour.gameObject.GetComponent<ModAudio>().ModName = ModID;
					} else if(replacementType == typeof(ModBombComponent))
                    {
						// Need to call OnLoadFromBundle to have vanilla ModuleTypeCount stuff happen correctly
						monoBehaviour.gameObject.GetComponent<ModBombComponent>().OnLoadFromBundle();
					}
					else if (replacementType == typeof(ModNeedyComponent))
					{
						// Need to call OnLoadFromBundle to have vanilla ModuleTypeCount stuff happen correctly
						monoBehaviour.gameObject.GetComponent<ModNeedyComponent>().OnLoadFromBundle();
					}
				}

				// Handle the special case of sound overrides
				// Check the type of the object itself rather than the mapping to get the ModSoundOverride
				if (monoBehaviour.GetType() == typeof(KMSoundOverride))
				{
					// Recorded before being applied so that Unload can restore and Reload can
					// reapply it.
					soundOverrides.Add((KMSoundOverride)monoBehaviour);
					HandleSoundOverride((KMSoundOverride)monoBehaviour);
				}
			}

			// ModSettings
			foreach(KMModSettings modSettings in gameObject.GetComponentsInChildren<KMModSettings>(true))
			{
				modSettings.SettingsPath = modSettingsPath;
				// Each settings component is refreshed after its path is set, so it reads the
				// copied per-user file.
				modSettings.RefreshSettings();
			}

			ReplaceShaders(gameObject);

			ModObjects.Add(gameObject);
		}

		logger.InfoFormat("Loading KMMissions...");
		KMMission[] missionDefinitions = bundle.LoadAllAssets<KMMission>();
		foreach (KMMission mission in missionDefinitions)
		{
			logger.DebugFormat("Loading KMMission: {0}", mission.ID);

			ModMission modMission = ScriptableObject.CreateInstance<ModMission>();
			modMission.ConfigureFrom(mission, ModID);
			ModManager.Instance.ModMissions.Add(modMission);
			this.missions.Add(modMission);
		}

		logger.InfoFormat("Loading KMMissionTableOfContents...");
		// Position of each table of contents among this bundle's ones, passed on to ConfigureFrom.
		var index = 0;
		KMMissionTableOfContents[] tocDefinitions = bundle.LoadAllAssets<KMMissionTableOfContents>();
		foreach (KMMissionTableOfContents toc in tocDefinitions)
		{
			logger.DebugFormat("Loading KMMissionTableOfContents: {0}", toc.Title);

			ModTableOfContentsMetaData modToc = new ModTableOfContentsMetaData();
			modToc.ConfigureFrom(toc, ModID, index);
			ModManager.Instance.ModMissionToCs.Add(modToc);
			this.tocs.Add(modToc);

			index++;
		}

		logger.Info("Loading AudioClips...");
		AudioClip[] audioClips = bundle.LoadAllAssets<AudioClip>();
		foreach (AudioClip clip in audioClips)
		{
			// Example: ModID "myMod" and clip "beep" give group "myMod_beep" with 32 voices. Two
			// clips with the same name make soundGroups.Add throw.
			string groupName = ModID + "_" + clip.name;
			logger.DebugFormat("Loading AudioClip: {0}", groupName);
			List<AudioClip> clips = new List<AudioClip>();
			clips.Add(clip);
			AddAudioClipsToGroup(clips, groupName, 32);

			soundGroups.Add(groupName, clip);
		}
	}

	/// <summary>
	/// Builds a parent object holding a DynamicSoundGroup, with one child per clip. Each child has
	/// a non-auto-playing AudioSource and a variation weighted 10, and the built group is then
	/// handed to MasterAudio.
	/// </summary>
	protected void AddAudioClipsToGroup(List<AudioClip> audioClips, string groupName, int voiceCount)
	{
		// If it doesn't already exist, create a game object to use as the parent for our soundGroup
		GameObject soundGroupParent = new GameObject(groupName);
		DynamicSoundGroup soundGroup = soundGroupParent.AddComponent<DynamicSoundGroup>();
		soundGroup.groupVariations = new List<DynamicGroupVariation>();
		foreach (AudioClip clip in audioClips)
		{
			GameObject soundGroupVariation = new GameObject(groupName);
			AudioSource soundSource = soundGroupVariation.AddComponent<AudioSource>();
			soundSource.clip = clip;
			soundSource.playOnAwake = false;
			DynamicGroupVariation variation = soundGroupVariation.AddComponent<DynamicGroupVariation>();
			variation.weight = 10;
			soundGroupVariation.transform.parent = soundGroupParent.transform;
			soundGroup.groupVariations.Add(variation);
		}

		soundGroup.voiceLimitCount = voiceCount;
		// If the group already exists and is playing, it will fail quietly on trying to make a 
		// new group with the same variation, making it impossible to have multiple variations of the sound at different volumes
		MasterAudio.CreateSoundGroup(soundGroup, groupName, true);
	}

	/// <summary>
	/// Collects the distinct clips of a live group plus its voice limit; two variations that share
	/// one clip yield a single entry.
	/// </summary>
	protected ModManager.SoundOverride GetSoundOverrideFromGroup(MasterAudioGroup group)
	{
		List<AudioClip> clips = new List<AudioClip>();
		foreach(var variation in group.groupVariations)
		{
			AudioSource variationSource = variation.gameObject.GetComponent<AudioSource>();
			if (!clips.Contains(variationSource.clip))
			{
				clips.Add(variationSource.clip);
			}
		}

		return new ModManager.SoundOverride()
		{
			VoiceCount = group.voiceLimitCount,
			Clips = clips
		};
	}

	/// <summary>
	/// Acts only when MasterAudio already has the game group mapped to this effect. It backs up the
	/// group's clips and voice count in ModManager, deletes the group, and rebuilds it from the
	/// override clip plus any non-null extra variants. It keeps the original voice count, or uses 1
	/// if the group could not be grabbed.
	/// </summary>
	protected void HandleSoundOverride(KMSoundOverride soundOverride)
	{
		string groupName = string.Empty;
		// Check mapping to find appropriate sound group name that the game recognizes
		bool success = ModSoundMap.GroupNameMap.TryGetValue(soundOverride.OverrideEffect, out groupName);
		int voiceCount = 1;

		if (MasterAudio.GetGroupInfo(groupName) != null)
		{
			MasterAudioGroup group = MasterAudio.GrabGroup(groupName, true);
			if(group != null)
            {
				// Cache original sound overrides so they can be restored later
				ModManager.SoundOverride originalOverride = GetSoundOverrideFromGroup(group);
				ModManager.Instance.BackupSoundOverride(soundOverride.OverrideEffect, originalOverride);
				voiceCount = originalOverride.VoiceCount;
			}

			// Check if the group is already loaded, and if so, delete it.
			MasterAudio.DeleteSoundGroup(groupName);

			List<AudioClip> soundVariants = new List<AudioClip>();
			soundVariants.Add(soundOverride.AudioClip);
			if (soundOverride.AdditionalVariants != null)
			{
				foreach (AudioClip clip in soundOverride.AdditionalVariants)
				{
					if (clip != null)
					{
						soundVariants.Add(clip);
					}
				}
			}

			AddAudioClipsToGroup(soundVariants, groupName, voiceCount);
		}
	}
	
	/// <summary>
	/// Checks only the root objects, not their children, and returns one T per root that has one.
	/// </summary>
	public List<T> GetModObjects<T>()
	{
		List<T> tObjects = new List<T>();
		foreach (GameObject gameObject in ModObjects)
		{
			if (gameObject.GetComponent<T>() != null)
			{
				tObjects.Add(gameObject.GetComponent<T>());
			}
		}
		return tObjects;
	}

	public void AddServiceObject(GameObject serviceObject)
	{
		serviceObjects.Add(serviceObject);
	}

	/// <summary>
	/// Rebuilds every group recorded by LoadBundle with 32 voices, matching the first load.
	/// </summary>
	public void AddSoundGroups()
	{
		// Sound group names are prefixed by the modID to avoid conflicts with basegame or other mods
		foreach(string groupName in soundGroups.Keys)
		{
			List<AudioClip> clips = new List<AudioClip>();
			clips.Add(soundGroups[groupName]);
			AddAudioClipsToGroup(clips, groupName, 32);
		}
	}

	public void AddSoundOverrides()
	{
		foreach (KMSoundOverride soundOverride in soundOverrides)
		{
			HandleSoundOverride(soundOverride);
		}
	}

	public void AddMissions()
	{
		foreach (ModMission mission in missions)
		{
			ModManager.Instance.ModMissions.Add(mission);
		}
		foreach (ModTableOfContentsMetaData toc in tocs)
		{
			ModManager.Instance.ModMissionToCs.Add(toc);
		}
	}

	public void RemoveServiceObjects()
	{
		foreach (GameObject serviceObject in serviceObjects)
		{
			UnityEngine.Object.Destroy(serviceObject);
		}
	}

	protected void RemoveSoundGroups()
	{
		foreach (string groupName in soundGroups.Keys)
		{
			MasterAudio.DeleteSoundGroup(groupName);
		}
	}

	/// <summary>
	/// Restores each overridden group from the backup held by ModManager. Effects with no group
	/// name mapping, or whose backup has no clips, are left as they are.
	/// </summary>
	protected void RemoveSoundOverrides()
	{
		foreach (KMSoundOverride soundOverride in soundOverrides)
		{
			string groupName = string.Empty;
			bool success = ModSoundMap.GroupNameMap.TryGetValue(soundOverride.OverrideEffect, out groupName);

			ModManager.SoundOverride originalOverride = ModManager.Instance.GetSoundOverrideBackup(soundOverride.OverrideEffect);
			if (success && originalOverride.Clips != null)
			{
				MasterAudio.DeleteSoundGroup(groupName);
				AddAudioClipsToGroup(originalOverride.Clips, groupName, originalOverride.VoiceCount);
			}
		}
	}

	protected void RemoveMissions()
	{
		foreach (ModMission mission in missions)
		{
			ModManager.Instance.ModMissions.Remove(mission);
		}
		foreach (ModTableOfContentsMetaData toc in tocs)
		{
			ModManager.Instance.ModMissionToCs.Remove(toc);
		}
	}

	/// <summary>
	/// Re-adds what Unload removed, using the lists filled by LoadBundle; ModObjects and service
	/// objects are untouched.
	/// </summary>
	public void Reload()
	{
		AddSoundGroups();
		AddSoundOverrides();
		AddMissions();
	}

	public void Unload()
	{
		RemoveSoundGroups();
		RemoveSoundOverrides();
		RemoveMissions();
	}
}
