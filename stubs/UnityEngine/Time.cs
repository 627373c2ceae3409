// Engine stand-in: Unity's Time, on the host's virtual clock (each host frame advances it by Host.frameTime).
namespace UnityEngine
{
	public sealed class Time
	{
		internal static double m_Time, m_Real, levelStart;
		internal static float m_DeltaTime;
		internal static bool inFixed;
		public static float time { get { return (float)m_Time; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : m_DeltaTime; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;
		public static float realtimeSinceStartup { get { return (float)m_Real; } }
		public static float timeSinceLevelLoad { get { return (float)(m_Time - levelStart); } }
		public static int frameCount { get; internal set; }
	}
}
