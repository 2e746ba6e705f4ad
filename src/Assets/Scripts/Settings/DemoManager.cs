using Assets.Scripts.Platform;
using Assets.Scripts.Settings;
using log4net;

namespace Assets.Scripts
{
	/// <summary>
	/// Holds the demo (show floor) settings, loaded from and saved to the demo settings file.
	/// </summary>
	public class DemoManager
	{
		public const string DEMO_SETTINGS_FILE = "demoSettings.xml";

		protected static ILog logger = LogManager.GetLogger(typeof(DemoManager));

		protected static DemoManager instance;

		public static DemoManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new DemoManager();
				}
				return instance;
			}
		}

		public bool Initialized { get; protected set; }

		public DemoSettings Settings { get; protected set; }

		public void Initialize()
		{
			if (Initialized)
			{
				return;
			}
			AbstractFileUtility.Instance.LoadFile<DemoSettings>(DEMO_SETTINGS_FILE, true, OnLoaded);
		}

		/// <summary>
		/// Settings saved by a session that asked not to keep them are wiped: the defaults are
		/// used instead.
		/// </summary>
		protected void OnLoaded(DemoSettings demoSettings, bool success)
		{
			if (success && demoSettings != null && demoSettings.ShouldSaveDemoSettings)
			{
				Settings = demoSettings;
			}
			else
			{
				Settings = new DemoSettings();
			}
			logger.Info(Settings.ToString());
			Initialized = true;
		}

		public void SaveDemoSettings(SaveComplete onComplete)
		{
			AbstractFileUtility.Instance.Save<DemoSettings>(DEMO_SETTINGS_FILE, Settings, true, onComplete);
		}
	}
}
