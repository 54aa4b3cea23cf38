// Stand-in for UnityEngine.Mathf (Unity engine, absent here): float maths helpers and Perlin noise.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		}

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}

		static readonly int[] perm = MakePermutation();

		static int[] MakePermutation()
		{
			int[] p = new int[512];
			for (int i = 0; i < 256; i++)
				p[i] = i;
			uint s = 2463534242u;
			for (int i = 255; i > 0; i--)
			{
				s ^= s << 13; s ^= s >> 17; s ^= s << 5;
				int j = (int)(s % (uint)(i + 1));
				(p[i], p[j]) = (p[j], p[i]);
			}
			for (int i = 0; i < 256; i++)
				p[256 + i] = p[i];
			return p;
		}

		static float Fade(float t) { return t * t * t * (t * (t * 6f - 15f) + 10f); }

		static float Grad(int hash, float x, float y)
		{
			switch (hash & 7)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}

		/// <summary>
		/// Values come from a fixed permutation table built here, so they need not match Unity's
		/// noise at the same coordinates, and the result is clamped to 0..1, where Unity's may fall
		/// slightly outside that range.
		/// </summary>
		public static float PerlinNoise(float x, float y)
		{
			float fx = Floor(x), fy = Floor(y);
			int xi = (int)fx & 255, yi = (int)fy & 255;
			x -= fx;
			y -= fy;
			float u = Fade(x), v = Fade(y);
			int a = perm[xi] + yi, b = perm[xi + 1] + yi;
			float n0 = Grad(perm[a], x, y) + (Grad(perm[b], x - 1f, y) - Grad(perm[a], x, y)) * u;
			float n1 = Grad(perm[a + 1], x, y - 1f) + (Grad(perm[b + 1], x - 1f, y - 1f) - Grad(perm[a + 1], x, y - 1f)) * u;
			return Clamp01((n0 + (n1 - n0) * v) * 0.5f + 0.5f);
		}
	}
}
