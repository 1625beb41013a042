// Stands in for UnityEngine.Mathf: float maths helpers with Unity's conventions (Sign(0) is 1, clamped Lerp,
// Round to even), SmoothDamp on Time.deltaTime, and PerlinNoise as real 2D gradient noise in [0, 1].
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float helpers following Unity's rules. SmoothDamp forwards to Vector3.SmoothDamp with only x
	/// set. PerlinNoise draws its gradients from a 256-entry table that is shuffled in a fixed
	/// order once, when the class loads, so the noise is the same on every run.
	/// </summary>
	public static class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = 0.0174532924f;
		public const float Rad2Deg = 57.29578f;
		public static readonly float Epsilon = float.Epsilon;

		private static readonly int[] _perm = BuildPermutation();

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }

		public static float Sign(float f)
		{
			return f >= 0f ? 1f : -1f;
		}

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Min(params float[] values)
		{
			if (values.Length == 0)
			{
				return 0f;
			}
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i] < m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static int Min(params int[] values)
		{
			if (values.Length == 0)
			{
				return 0;
			}
			int m = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i] < m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static float Max(params float[] values)
		{
			if (values.Length == 0)
			{
				return 0f;
			}
			float m = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i] > m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static int Max(params int[] values)
		{
			if (values.Length == 0)
			{
				return 0;
			}
			int m = values[0];
			for (int i = 1; i < values.Length; i++)
			{
				if (values[i] > m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				return min;
			}
			if (value > max)
			{
				return max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static float LerpUnclamped(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Sign(target - current) * maxDelta;
		}

		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Exp(float power) { return (float)Math.Exp(power); }
		public static float Log(float f) { return (float)Math.Log(f); }
		public static float Log(float f, float p) { return (float)Math.Log(f, p); }
		public static float Log10(float f) { return (float)Math.Log10(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

		public static float Repeat(float t, float length)
		{
			return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}

		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if (delta > 180f)
			{
				delta -= 360f;
			}
			return delta;
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			Vector3 velocity = new Vector3(currentVelocity, 0f, 0f);
			Vector3 result = Vector3.SmoothDamp(new Vector3(current, 0f, 0f), new Vector3(target, 0f, 0f), ref velocity, smoothTime, maxSpeed, deltaTime);
			currentVelocity = velocity.x;
			return result.x;
		}

		// Gradient noise on the unit lattice: each lattice corner hashes to one of eight unit gradients, the
		// corner contributions are blended with a quintic fade. The raw value lies in [-sqrt(1/2), sqrt(1/2)]
		// and is mapped onto [0, 1]; lattice points give 0.5.
		public static float PerlinNoise(float x, float y)
		{
			double fx = Math.Floor(x);
			double fy = Math.Floor(y);
			int ix = (int)((long)fx & 255);
			int iy = (int)((long)fy & 255);
			float dx = (float)(x - fx);
			float dy = (float)(y - fy);

			float n00 = Corner(ix, iy, dx, dy);
			float n10 = Corner(ix + 1, iy, dx - 1f, dy);
			float n01 = Corner(ix, iy + 1, dx, dy - 1f);
			float n11 = Corner(ix + 1, iy + 1, dx - 1f, dy - 1f);

			float u = Fade(dx);
			float v = Fade(dy);
			float bottom = n00 + (n10 - n00) * u;
			float top = n01 + (n11 - n01) * u;
			float n = bottom + (top - bottom) * v;
			// The result is clamped to [0, 1], unlike Unity, whose noise can fall slightly below 0
			// or above 1. Because the values come from this stub's own shuffled table, they need
			// not match Unity's at the same point.
			return Clamp01(0.5f + n * 0.70710678f);
		}

		private static float Corner(int ix, int iy, float dx, float dy)
		{
			int hash = _perm[(_perm[ix & 255] + iy) & 255] & 7;
			// gradient directions at 22.5 + 45 * k degrees, none along an axis
			double angle = (22.5 + 45.0 * hash) * Math.PI / 180.0;
			return (float)(Math.Cos(angle) * dx + Math.Sin(angle) * dy);
		}

		private static float Fade(float t)
		{
			return t * t * t * (t * (t * 6f - 15f) + 10f);
		}

		private static int[] BuildPermutation()
		{
			int[] perm = new int[256];
			for (int i = 0; i < 256; i++)
			{
				perm[i] = i;
			}
			// fixed shuffle so the noise is the same on every run
			uint state = 0x2545F491u;
			for (int i = 255; i > 0; i--)
			{
				state = state * 1664525u + 1013904223u;
				int j = (int)((state >> 8) % (uint)(i + 1));
				int tmp = perm[i];
				perm[i] = perm[j];
				perm[j] = tmp;
			}
			return perm;
		}
	}
}
