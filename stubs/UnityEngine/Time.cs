// Stands in for the Unity engine's Time: simulated frames of 1/30 s, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal const float Frame = 1f / 30f;
		internal static double now;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return Frame * timeScale; } }
		public static int frameCount { get; private set; }

		internal static void Advance() { frameCount++; now += deltaTime; }
		internal static void Reset() { now = 0; frameCount = 0; timeScale = 1f; }
	}
}
