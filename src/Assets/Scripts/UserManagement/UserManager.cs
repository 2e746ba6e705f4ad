using System;
using Assets.Scripts.Platform;

namespace Assets.Scripts.UserManagement
{
	/// <summary>
	/// The signed-in user. This platform has one local user, the account running the program.
	/// </summary>
	public class UserManager
	{
		public static event Action<User> OnUserChanged;
		public static event Action<User> OnUserPropertiesChanged;

		/// <summary>
		/// The scene that opens the game, where a user engages with it.
		/// </summary>
		public const string ENGAGEMENT_SCENE = "preloadingScene";

		protected static UserManager instance;

		public static UserManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new UserManager();
				}
				return instance;
			}
		}

		public User CurrentUser { get; protected set; }

		protected UserManager()
		{
			CurrentUser = new User { Name = Environment.UserName };
		}

		/// <summary>
		/// Goes back to the opening scene, where the game starts again for the user.
		/// </summary>
		public void RequestReturnToEngagementScreen()
		{
			AbstractPlatformUtil.Instance.GetSceneLoader().LoadScene(ENGAGEMENT_SCENE);
		}
	}
}
