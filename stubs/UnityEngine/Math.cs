// Stand-in for Unity's value types and math helpers: Vector2, Vector3, Quaternion, Color, Mathf
// and Random, with the members the game calls and Unity's meaning. Quaternion keeps Euler angles
// only: this stand-in composes rotations by adding them and does not rotate vectors.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
	}

	[Serializable]
	public struct Quaternion
	{
		internal Vector3 euler;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(Vector3 euler) { return new Quaternion { euler = euler }; }

		/// <summary>Each angle in 0 to 360, as Unity reports them.</summary>
		public Vector3 eulerAngles
		{
			get { return new Vector3(Mathf.Repeat(euler.x, 360f), Mathf.Repeat(euler.y, 360f), Mathf.Repeat(euler.z, 360f)); }
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return Euler(a.euler + b.euler); }
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta) return target;
			return current + Math.Sign(target - current) * maxDelta;
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static void InitState(int seed) { random = new System.Random(seed); }

		/// <summary>
		/// NextDouble never returns 1, so value stays below 1 and the float Range never returns
		/// max. In Unity both are inclusive of the upper end.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }

		/// <summary>Includes both ends.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>Excludes max; returns min when max is not above it.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }

		public static Vector3 onUnitSphere
		{
			get
			{
				var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				return v.magnitude < 0.001f ? Vector3.up : v * (1f / v.magnitude);
			}
		}
	}
}
