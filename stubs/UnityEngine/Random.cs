// Stand-in for Unity's engine: Random (pseudo-random numbers with Unity's range rules).
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random();

		// float range: both ends included
		public static float Range(float min, float max)
		{
			return min + (float)(rng.NextDouble() * (max - min));
		}

		// int range: min included, max excluded; min when the range is empty
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (max < min) return max + 1 + rng.Next(min - max);
			return rng.Next(min, max);
		}
	}
}
