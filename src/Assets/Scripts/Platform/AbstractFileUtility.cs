using Assets.Scripts.Platform.PC.IO;

namespace Assets.Scripts.Platform
{
	/// <summary>
	/// Reads and writes the game's saved files; each platform stores them its own way.
	/// </summary>
	public abstract class AbstractFileUtility
	{
		protected static AbstractFileUtility instance;

		public static AbstractFileUtility Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new PCFileUtility();
					instance.Initialize();
				}
				return instance;
			}
		}

		public abstract void Initialize();

		public abstract void LoadFile<T>(string path, bool usePersistentDataPath = true, LoadComplete<T> onComplete = null);

		public abstract void Save<T>(string path, T obj, bool usePersistentDataPath = true, SaveComplete onComplete = null);
	}
}
