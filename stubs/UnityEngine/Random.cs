// Stand-in for part of the Unity engine: UnityEngine.Random.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random ();

		public static int Range (int min, int max)
		{
			return rng.Next (min, max);
		}
	}
}
