using Assets.Scripts.Input;

namespace Assets.Scripts.DossierMenu
{
	/// <summary>
	/// Menu entry handlers shared by the dossier pages. Each returns whether it handled the press.
	/// </summary>
	public static class CommonMenuUtil
	{
		private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(CommonMenuUtil));

		public static bool Back()
		{
			KTInputManager.Instance.HandleCancel();
			return true;
		}

		public static bool ResetRoom()
		{
			logger.Info("ResetRoom");
			SceneManager.Instance.ResetRoom();
			return true;
		}

		public static bool ChangeUser()
		{
			logger.Info("ChangeUser");
			SceneManager.Instance.FadeOutAndReturnToEngagementScreen();
			return true;
		}

		/// <summary>
		/// Starts the demo over from the room it begins in.
		/// </summary>
		public static bool RestartDemo()
		{
			logger.Info("RestartDemo");
			SceneManager.Instance.ReturnToSetupState();
			return true;
		}

		public static bool ReturnToLauncher()
		{
			logger.Info("ReturnToLauncher");
			SceneManager.Instance.Exit();
			return true;
		}
	}
}
