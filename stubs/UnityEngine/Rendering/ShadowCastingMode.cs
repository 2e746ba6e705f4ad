// Stand-in for UnityEngine.Rendering.ShadowCastingMode: whether a renderer casts shadows (kept, never drawn).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
		TwoSided = 2,
		ShadowsOnly = 3
	}
}
