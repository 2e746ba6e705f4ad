// Stands in for UnityEngine.CapsuleCollider: the physics queries do not test it.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
	}
}
