// Stands in for the Unity engine: vectors, rotations, matrices, colours and random numbers,
// as the scripts call them. System.Numerics does the arithmetic.
using System;
using System.Globalization;
using Num = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3 (Num.Vector3 v) : this(v.X, v.Y, v.Z) {}
		internal Num.Vector3 num => new Num.Vector3(x, y, z);

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);

		public Vector3 normalized => num.Length() > 1e-5f ? new Vector3(Num.Vector3.Normalize(num)) : zero;

		public static float Distance (Vector3 a, Vector3 b) => Num.Vector3.Distance(a.num, b.num);

		public static float Angle (Vector3 from, Vector3 to) {
			float lengths = from.num.Length() * to.num.Length();
			if (lengths < 1e-10f)
				return 0f;
			return MathF.Acos(Math.Clamp(Num.Vector3.Dot(from.num, to.num) / lengths, -1f, 1f)) * 180f / MathF.PI;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.num + b.num);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.num - b.num);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.num * d);

		public override string ToString () => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 operator * (Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
	}

	public struct Quaternion {
		internal Num.Quaternion q;

		public static Quaternion identity => new Quaternion { q = Num.Quaternion.Identity };

		/// <summary>Degrees, applied about z, then x, then y.</summary>
		public static Quaternion Euler (float x, float y, float z) =>
			new Quaternion { q = Num.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180f, x * MathF.PI / 180f, z * MathF.PI / 180f) };

		/// <summary>Turns Vector3.forward onto the direction, keeping Vector3.up upright.</summary>
		public static Quaternion LookRotation (Vector3 forward) {
			Vector3 d = forward.normalized;
			return new Quaternion { q = Num.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.x, d.z), -MathF.Asin(d.y), 0f) };
		}

		public static Vector3 operator * (Quaternion rotation, Vector3 point) => new Vector3(Num.Vector3.Transform(point.num, rotation.q));
	}

	public struct Matrix4x4 {
		Num.Matrix4x4 m;

		public static Matrix4x4 identity => new Matrix4x4 { m = Num.Matrix4x4.Identity };

		public static Matrix4x4 TRS (Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 {
			m = Num.Matrix4x4.CreateScale(s.num) * Num.Matrix4x4.CreateFromQuaternion(q.q) * Num.Matrix4x4.CreateTranslation(pos.num)
		};

		public Vector3 MultiplyPoint (Vector3 point) => new Vector3(Num.Vector3.Transform(point.num, m));
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color red => new Color(1f, 0f, 0f, 1f);
		public static Color green => new Color(0f, 1f, 0f, 1f);
		public static Color blue => new Color(0f, 0f, 1f, 1f);
		public static Color yellow => new Color(1f, 0.92f, 0.016f, 1f);
		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color magenta => new Color(1f, 0f, 1f, 1f);

		public override string ToString () => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int (LayerMask mask) => mask.value;
		public static implicit operator LayerMask (int value) => new LayerMask { value = value };
	}

	public static class Mathf {
		public static float Abs (float f) => Math.Abs(f);
	}

	public static class Random {
		static System.Random generator = new System.Random();

		/// <summary>
		/// This seeds System.Random, so a given seed yields other numbers than Unity's own
		/// generator does.
		/// </summary>
		public static void InitState (int seed) { generator = new System.Random(seed); }

		/// <summary>max is left out.</summary>
		public static int Range (int min, int max) => generator.Next(min, max);

		public static Vector3 insideUnitSphere {
			get {
				Vector3 v;
				do v = new Vector3(Next(), Next(), Next()); while (v.num.LengthSquared() > 1f);
				return v;
			}
		}

		public static Vector2 insideUnitCircle {
			get {
				Vector2 v;
				do v = new Vector2(Next(), Next()); while (v.x * v.x + v.y * v.y > 1f);
				return v;
			}
		}

		static float Next () => (float) (generator.NextDouble() * 2.0 - 1.0);
	}
}
