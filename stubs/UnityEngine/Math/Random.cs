// Stand-in for Unity's UnityEngine.Random (only the members that the game, the start or the tests call).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// In [0, 1], both ends included.
		public static float value { get { return rng.Next(0x1000001) / (float)0x1000000; } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded (unless min == max).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			return max > min ? min + rng.Next(max - min) : min - rng.Next(min - max);
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}
	}
}
