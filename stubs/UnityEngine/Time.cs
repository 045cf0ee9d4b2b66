// Stand-in for the Unity engine (UnityEngine.Time): a fixed frame step (StandInPlayer.FrameStep) times timeScale; deterministic.
using System;

namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;
		// Sums are kept in double so long runs stay exact enough and deterministic.
		internal static double s_Time;
		internal static double s_UnscaledTime;
		internal static float s_DeltaTime;
		internal static float s_UnscaledDeltaTime;
		internal static double s_Realtime;
		internal static double s_LevelLoadTime;
		internal static int s_FrameCount;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
		public static int frameCount { get { return s_FrameCount; } }

		public static float fixedDeltaTime
		{
			get { return StandInPlayer.FrameStep * s_TimeScale; }
			set { }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set
			{
				if (value < 0f || float.IsNaN(value)) throw new ArgumentException("Time.timeScale is out of range. Needs to be between 0 and 100.");
				s_TimeScale = value;
			}
		}

		// One frame's worth of time; called at the start of StandInPlayer.Frame.
		internal static void Advance()
		{
			float step = StandInPlayer.FrameStep;
			s_FrameCount++;
			s_UnscaledDeltaTime = step;
			s_DeltaTime = step * s_TimeScale;
			s_Time += (double)step * s_TimeScale;
			s_UnscaledTime += step;
			s_Realtime += step;
		}

		internal static void ResetAll()
		{
			s_TimeScale = 1f;
			s_Time = 0.0;
			s_UnscaledTime = 0.0;
			s_DeltaTime = 0f;
			s_UnscaledDeltaTime = 0f;
			s_Realtime = 0.0;
			s_LevelLoadTime = 0.0;
			s_FrameCount = 0;
		}
	}
}
