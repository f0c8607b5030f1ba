// Stand-in for UnityEngine.Random (the engine is absent): Unity's ranges over a System.Random that InitState reseeds.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) => rng = new System.Random(seed);

		// Both ends included, as Unity.
		public static float Range(float min, float max) => min + (float)(rng.Next() / (double)(int.MaxValue - 1)) * (max - min);

		// max excluded; when min > max the result lies in (max, min], as Unity.
		public static int Range(int min, int max) => min < max ? min + rng.Next(max - min) : min > max ? min - rng.Next(min - max) : min;
	}
}
