/*
 * Passes PC loading and saving of objects straight to the shared FileUtilityHelper, forwarding
 * path, persistent-data flag and completion callback unchanged; construction and Initialize do
 * nothing, so PC file behaviour is whatever that helper does.
 */
using Assets.Scripts.Platform.Common.IO;
using log4net;

namespace Assets.Scripts.Platform.PC.IO
{
	public class PCFileUtility : AbstractFileUtility
	{

		protected static readonly ILog logger = LogManager.GetLogger(typeof (PCFileUtility));

		public PCFileUtility()
		{
		}

		public override void Initialize()
		{
		}


		public override void LoadFile<T>(string path, bool usePersistentDataPath = true, LoadComplete<T> onComplete = null)
		{
			FileUtilityHelper.LoadFile<T>(path, usePersistentDataPath, onComplete);

		}

		public override void Save<T>(string path, T obj, bool usePersistentDataPath = true, SaveComplete onComplete = null)
		{
			FileUtilityHelper.Save<T>(path, obj, usePersistentDataPath, onComplete);
		}
	}
}
