using System;

namespace Assets.Scripts.Pacing
{
	/// <summary>
	/// Something a room can do to the player at a pace event, such as cutting the lights.
	/// </summary>
	public class PacingAction
	{
		public string Name;

		public PaceEvent EventType;

		public Action Action;

		public PacingAction(string name, PaceEvent eventType)
		{
			Name = name;
			EventType = eventType;
		}
	}
}
