// Stands in for UnityEngine.Random: a seedable generator (System.Random underneath), repeatable for a given seed;
// it starts (and Headless.Reset restarts it) from seed 0.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random(0);

		static Random()
		{
			Headless.Resetting += delegate { InitState(0); };
		}

		/// <summary>Restarts the sequence from the given seed.</summary>
		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		/// <summary>A number in [0, 1], both ends included.</summary>
		public static float value
		{
			get { return (float)(generator.Next(0, 16777217) / 16777216.0); }
		}

		/// <summary>An integer in [min, max): the top is excluded (in (max, min] when max &lt; min; min when equal).</summary>
		public static int Range(int min, int max)
		{
			if (max < min)
			{
				return generator.Next(max + 1, min + 1);
			}
			return max == min ? min : generator.Next(min, max);
		}

		/// <summary>A float in [min, max]: both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static Color ColorHSV()
		{
			return ColorHSV(0f, 1f, 0f, 1f, 0f, 1f, 1f, 1f);
		}

		public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax, float alphaMin, float alphaMax)
		{
			float h = Mathf.Lerp(hueMin, hueMax, value);
			float s = Mathf.Lerp(saturationMin, saturationMax, value);
			float v = Mathf.Lerp(valueMin, valueMax, value);
			Color color = Color.HSVToRGB(h, s, v);
			color.a = Mathf.Lerp(alphaMin, alphaMax, value);
			return color;
		}
	}
}
