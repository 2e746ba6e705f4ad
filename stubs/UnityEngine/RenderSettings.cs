// Stand-in for UnityEngine.RenderSettings: the scene's lighting settings, kept as set.
namespace UnityEngine
{
	public sealed class RenderSettings : Object
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
