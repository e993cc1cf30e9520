// Stand-in for Unity's engine (UnityEngine.Time): advances one fixed step a frame, so runs repeat.
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Not Unity's: the length of one frame, before timeScale.</summary>
		public const float frameStep = 1f / 30f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return frameStep; } }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		static float levelLoadTime;

		internal static void Advance()
		{
			deltaTime = frameStep * timeScale;
			time += deltaTime;
			realtimeSinceStartup += frameStep;
			frameCount++;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = levelLoadTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
