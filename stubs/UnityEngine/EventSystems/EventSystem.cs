// Stand-in for UnityEngine.EventSystems.EventSystem: the scene's event system; current is the one enabled last. It sends no pointer events by itself.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		protected virtual void OnEnable()
		{
			current = this;
		}

		protected virtual void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}
	}
}
