namespace Assets.Scripts.Pacing
{
	/// <summary>
	/// The moments in a round when the pace maker may run a room's pacing actions.
	/// </summary>
	public enum PaceEvent
	{
		Idle_DoingWell,
		OneMinuteLeft
	}
}
