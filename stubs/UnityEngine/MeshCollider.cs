// Stands in for UnityEngine.MeshCollider: there are no meshes to test, so the physics queries skip it.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
	}
}
