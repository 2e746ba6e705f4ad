// Stand-in for UnityEngine.Time: a simulated clock advanced by the headless frame loop.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_Realtime;
		internal static float s_FixedTime;
		internal static int s_FrameCount;
		internal static float s_TimeScale = 1f;
		internal static float s_FixedDeltaTime = 0.02f;
		internal static bool s_InFixedTimeStep;

		public static float time
		{
			get { return s_InFixedTimeStep ? s_FixedTime : s_Time; }
		}

		public static float deltaTime
		{
			get { return s_InFixedTimeStep ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value < 0.0001f ? 0.0001f : value; }
		}

		public static float maximumDeltaTime { get; set; } = 0.3333333f;

		public static int captureFramerate { get; set; }

		/// <summary>
		/// Unlike Unity, where this reads the system clock and keeps running while time is scaled
		/// or paused, this stub returns the stored s_Realtime, which changes only when something
		/// sets that field.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return s_Realtime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_Realtime = 0f;
			s_FixedTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
			s_InFixedTimeStep = false;
			maximumDeltaTime = 0.3333333f;
			captureFramerate = 0;
		}
	}
}
