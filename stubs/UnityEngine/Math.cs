// Stand-in for the Unity engine: the vector, rotation, number, colour and chance types that the scripts use.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static float Distance(Vector2 a, Vector2 b) { return ((Vector3)(a - b)).magnitude; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		public void Set(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public void Scale(Vector3 s) { x *= s.x; y *= s.y; z *= s.z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
		public static Vector3 MoveTowards(Vector3 from, Vector3 to, float maxStep) {
			float d = Distance(from, to);
			return d <= maxStep ? to : from + (to - from) * (maxStep / d);
		}
		// degrees between the two directions
		public static float Angle(Vector3 a, Vector3 b) {
			float m = a.magnitude * b.magnitude;
			return m < 1e-15f ? 0 : (float)(Math.Acos(Math.Clamp(Dot(a, b) / m, -1, 1)) * 180 / Math.PI);
		}
		internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		/// <summary>
		/// A zero vector gives NaN components here, unlike Unity, which returns a zero vector for
		/// any vector shorter than a tiny threshold.
		/// </summary>
		internal Vector3 normalized { get { return this * (1 / magnitude); } }
	}

	public struct Quaternion {
		public float x, y, z, w;
		Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		// turns about z, then x, then y, as the engine does
		public static Quaternion Euler(float x, float y, float z) {
			return Turn(new Vector3(0, 1, 0), y) * Turn(new Vector3(1, 0, 0), x) * Turn(new Vector3(0, 0, 1), z);
		}
		static Quaternion Turn(Vector3 axis, float degrees) {
			double h = degrees * Math.PI / 360;
			Vector3 s = axis * (float)Math.Sin(h);
			return new Quaternion(s.x, s.y, s.z, (float)Math.Cos(h));
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
		// the angles that Euler takes, each from 0 to 360
		public Vector3 eulerAngles { get {
			double ax = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
			double ay = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
			double az = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
			return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
		} }
		static float Degrees(double radians) { return (float)((radians * 180 / Math.PI + 360) % 360); }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static int RoundToInt(float f) { return (int)Math.Round(f); } // halves go to the even number
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0, 1); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Random {
		static System.Random chance = new System.Random();
		/// <summary>
		/// NextDouble never returns 1, so this value lies in [0, 1), unlike Unity, whose value can
		/// also be 1.
		/// </summary>
		public static float value { get { return (float)chance.NextDouble(); } }
		/// <summary>
		/// A seed here gives System.Random's sequence, not the one Unity gives for the same seed.
		/// </summary>
		public static void InitState(int seed) { chance = new System.Random(seed); }
	}
}
