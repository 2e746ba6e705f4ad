// Stands in for UnityEngine.Profiling.Profiler: records nothing; keeps its settings.
namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static bool enabled { get; set; }
		public static string logFile { get; set; } = "";
		public static bool enableBinaryLog { get; set; }
	}
}
