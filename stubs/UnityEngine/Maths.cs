// Stand-in for Unity's maths (UnityEngine): vectors, a rotation kept as Euler angles, Mathf.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float this[int i] {
			get { return i == 0 ? x : i == 1 ? y : z; }
			set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		/// <summary>
		/// Only an exactly zero vector gives zero here. Unity also returns zero for lengths below
		/// about 1e-5.
		/// </summary>
		public Vector3 normalized { get { float m = magnitude; return m > 0 ? this / m : zero; } }

		public void Normalize() { this = normalized; }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public static Vector3 operator *(float f, Vector3 a) { return a * f; }
		public static Vector3 operator /(Vector3 a, float f) { return new Vector3(a.x / f, a.y / f, a.z / f); }

		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

		public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
	}

	public struct Quaternion {
		/// <summary>
		/// The angles are stored as given, wrapped to 0 to 360. Unity stores a unit quaternion and
		/// derives eulerAngles from it.
		/// </summary>
		Vector3 angles;

		public Vector3 eulerAngles { get { return angles; } }

		public static Quaternion Euler(Vector3 e) {
			return new Quaternion { angles = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) };
		}

		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }

		static float Wrap(float a) { return (a % 360 + 360) % 360; }

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			v = Turn(v, 0, 1, q.angles.z);
			v = Turn(v, 1, 2, q.angles.x);
			return Turn(v, 2, 0, q.angles.y);
		}

		static Vector3 Turn(Vector3 v, int a, int b, float degrees) {
			double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
			Vector3 turned = v;
			turned[a] = (float)(v[a] * cos - v[b] * sin);
			turned[b] = (float)(v[a] * sin + v[b] * cos);
			return turned;
		}

		public override string ToString() { return angles.ToString(); }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }

		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}
}
