// Stand-in for UnityEngine.RenderSettings: the scene's lighting settings, kept as set.
namespace UnityEngine
{
	public sealed class RenderSettings : Object
	{
		private static readonly Color DefaultAmbientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

		static RenderSettings()
		{
			ambientLight = DefaultAmbientLight;
			Headless.Resetting += () => ambientLight = DefaultAmbientLight;
		}

		public static Color ambientLight { get; set; }
	}
}
