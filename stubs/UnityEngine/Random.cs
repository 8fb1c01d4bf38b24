// Stand-in for UnityEngine.Random (Unity 4 engine): numbers from a System.Random seeded by Engine.Seed (default 1).
namespace UnityEngine
{
	public static class Random
	{
		public static int seed
		{
			get { return Engine.seed; }
			set { Engine.Seed(value); }
		}

		public static float value
		{
			// NextDouble never gives 1, so value lies in [0, 1) in this stub, while Unity's value
			// can also be exactly 1.
			get { return (float)Engine.random.NextDouble(); }
		}

		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return Engine.random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
					{
						return v;
					}
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = insideUnitSphere;
					if (v.sqrMagnitude > 1e-6f)
					{
						return v.normalized;
					}
				}
			}
		}
	}
}
