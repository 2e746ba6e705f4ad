/*
 * Lazily creates one shared holder for the mod settings. Initialize asks AbstractFileUtility to
 * load the file, and the callback stores the result, or a new ModSettings if loading failed or
 * returned null, before it sets Initialized.
 */
using Assets.Scripts.Platform;

namespace Assets.Scripts.Settings
{
	/// <summary>
	/// Holds which mods are switched off, loaded from and saved to the mod settings file.
	/// </summary>
	public class ModSettingsManager
	{
		public const string MOD_SETTINGS_FILE = "modSettings.xml";

		protected static ModSettingsManager instance;

		public static ModSettingsManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ModSettingsManager();
				}
				return instance;
			}
		}

		public bool Initialized { get; protected set; }

		public ModSettings ModSettings { get; protected set; }

		public void Initialize()
		{
			// Initialized is set only inside the load callback, so this check skips only the calls
			// made after that callback has run.
			if (Initialized)
			{
				return;
			}
			AbstractFileUtility.Instance.LoadFile<ModSettings>(MOD_SETTINGS_FILE, true, delegate(ModSettings modSettings, bool success)
			{
				ModSettings = success && modSettings != null ? modSettings : new ModSettings();
				Initialized = true;
			});
		}

		public void SaveModSettings()
		{
			AbstractFileUtility.Instance.Save<ModSettings>(MOD_SETTINGS_FILE, ModSettings, true, null);
		}
	}
}
