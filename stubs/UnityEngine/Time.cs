// Stand-in for Unity 4's UnityEngine.Time (the engine can't be had here): game time advanced by the host's frames.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static float s_DeltaTime;
		internal static bool s_InFixedUpdate;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_InFixedUpdate ? fixedDeltaTime : s_DeltaTime; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Reset()
		{
			s_Time = 0; s_DeltaTime = 0f; s_InFixedUpdate = false;
			timeScale = 1f; fixedDeltaTime = 0.02f;
		}
	}
}
