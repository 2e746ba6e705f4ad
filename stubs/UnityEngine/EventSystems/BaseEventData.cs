// Stand-in for UnityEngine.EventSystems.BaseEventData: an event's data and the event system that sent it.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
			this.eventSystem = eventSystem;
		}

		public EventSystem eventSystem { get; private set; }
	}
}
