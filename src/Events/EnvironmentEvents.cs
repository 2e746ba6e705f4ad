/*
 * Static delegate hooks for the lights going on or off, each told whether this is the initial
 * state, and for the alarm clock turning on or off.
 */
namespace Assets.Scripts.Events
{
	public class EnvironmentEvents
	{
		public delegate void LightsOnEvent(bool initialState);
		public delegate void LightsOffEvent(bool initialState);
		public delegate void AlarmClockChangeEvent(bool on);

		public static LightsOffEvent OnLightsOff;
		public static LightsOffEvent OnLightsOn;
		public static AlarmClockChangeEvent OnAlarmClockChange;
	}
}
