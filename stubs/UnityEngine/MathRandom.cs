// Stands in for UnityEngine.Random: one shared generator (System.Random) whose seed can be set for repeatable runs.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _generator = new System.Random();
		private static int _seed;

		// Setting the seed restarts the sequence.
		public static int seed
		{
			get { return _seed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			_seed = seed;
			_generator = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return _generator.Next(0, 16777217) / 16777216f; }
		}

		// A float in [min, max], both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int in [min, max), max excluded; min when the range is empty. With max below min the
		// result lies in (max, min].
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			if (min < max)
			{
				return (int)(min + (long)(_generator.NextDouble() * ((long)max - min)));
			}
			return (int)(min - (long)(_generator.NextDouble() * ((long)min - max)));
		}
	}
}
