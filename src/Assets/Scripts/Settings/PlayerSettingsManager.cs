using Assets.Scripts.Platform;
using log4net;

namespace Assets.Scripts.Settings
{
	/// <summary>
	/// Holds the player's settings, loaded from and saved to the settings file.
	/// </summary>
	public class PlayerSettingsManager
	{
		public const string PLAYER_SETTINGS_FILE = "playerSettings.xml";

		protected static ILog logger = LogManager.GetLogger(typeof(PlayerSettingsManager));

		protected static PlayerSettingsManager instance;

		public static PlayerSettingsManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PlayerSettingsManager();
				}
				return instance;
			}
		}

		public bool Initialized { get; protected set; }

		public PlayerSettings PlayerSettings { get; protected set; }

		/// <summary>
		/// Loads the saved settings; with no file (or an unreadable one) the defaults are used.
		/// </summary>
		public void Initialize()
		{
			if (Initialized)
			{
				return;
			}
			AbstractFileUtility.Instance.LoadFile<PlayerSettings>(PLAYER_SETTINGS_FILE, true, OnLoaded);
		}

		protected void OnLoaded(PlayerSettings playerSettings, bool success)
		{
			PlayerSettings = success && playerSettings != null ? playerSettings : new PlayerSettings();
			logger.Info(PlayerSettings.ToString());
			Initialized = true;
		}

		public void SavePlayerSettings()
		{
			AbstractFileUtility.Instance.Save<PlayerSettings>(PLAYER_SETTINGS_FILE, PlayerSettings, true, null);
		}
	}
}
