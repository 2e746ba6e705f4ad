// Stand-in for UnityEngine.Sprite: a named placeholder image (no pixels).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		internal Sprite()
		{
		}
	}
}
