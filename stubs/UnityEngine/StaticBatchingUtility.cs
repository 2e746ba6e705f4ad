// Stand-in for UnityEngine.StaticBatchingUtility: combining meshes for drawing is nothing to do here.
namespace UnityEngine
{
	public sealed class StaticBatchingUtility
	{
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
		{
		}
	}
}
