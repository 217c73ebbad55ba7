// Stand-in for the engine's random numbers (UnityEngine.Random): seeded, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		const int DefaultSeed = 12345;
		static int seedValue = DefaultSeed;
		static System.Random rng = new System.Random(DefaultSeed);

		internal static void Reset() { seed = DefaultSeed; }

		public static int seed
		{
			get { return seedValue; }
			set { seedValue = value; rng = new System.Random(value); }
		}

		/// <summary>
		/// This comes from System.Random.NextDouble, so 1 is never returned, while Unity's
		/// Random.value can return 1 as well as 0.
		/// </summary>
		public static float value => (float)rng.NextDouble();

		// min inclusive, max exclusive (max returned when max <= min)
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		// both inclusive
		public static float Range(float min, float max) => min + (max - min) * value;

		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = value * 2f * Mathf.PI, r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = value * 2f * Mathf.PI, r = Mathf.Sqrt(1f - z * z);
				return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z);
			}
		}

		public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow(value, 1f / 3f);
	}
}
