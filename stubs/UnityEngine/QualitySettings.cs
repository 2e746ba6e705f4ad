// Stands in for UnityEngine.QualitySettings: keeps the quality level and the settings set on it.
namespace UnityEngine
{
	public sealed class QualitySettings
	{
		private static int level = 3;

		public static string[] names
		{
			get { return new string[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" }; }
		}

		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			int count = names.Length;
			level = index < 0 ? 0 : (index >= count ? count - 1 : index);
		}
	}
}
