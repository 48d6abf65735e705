// Stand-in of Unity's Random: one shared seedable generator (InitState), int Range max-exclusive, float Range inclusive.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Generator = new System.Random();

		public static void InitState(int seed)
		{
			s_Generator = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return s_Generator.Next(0x1000001) / (float)0x1000000; }
		}

		public static float Range(float minInclusive, float maxInclusive)
		{
			float t = value;
			return minInclusive + (maxInclusive - minInclusive) * t;
		}

		// With max < min, Unity counts down from min: the result lies in (max, min].
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive < maxExclusive)
			{
				return (int)(minInclusive + s_Generator.NextInt64((long)maxExclusive - minInclusive));
			}
			if (minInclusive > maxExclusive)
			{
				return (int)(minInclusive - s_Generator.NextInt64((long)minInclusive - maxExclusive));
			}
			return minInclusive;
		}

		// A uniformly distributed point inside the circle of radius 1.
		public static Vector2 insideUnitCircle
		{
			get
			{
				double angle = s_Generator.NextDouble() * 2.0 * Math.PI;
				double radius = Math.Sqrt(s_Generator.NextDouble());
				return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
			}
		}
	}
}
