// Stand-in for UnityEngine.Events.UnityAction: the callback types UnityEvents invoke.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);
}
