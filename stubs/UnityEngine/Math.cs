// Stand-in for the Unity engine: vectors, rotations and the maths helpers that the scripts call.
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		internal N.Vector3 n => new N.Vector3(x, y, z);
		internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion {
		internal N.Quaternion q;
		internal static Quaternion identity => new Quaternion { q = N.Quaternion.Identity };
		internal static Quaternion AngleAxis(float degrees, Vector3 axis) =>
			new Quaternion { q = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.n), degrees * Mathf.PI / 180) };
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion { q = N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t)) };
		// Turns +z onto the direction, with +y kept up: pitch about x, then yaw about y.
		public static Quaternion LookRotation(Vector3 forward) {
			float length = forward.magnitude;
			if (length == 0) return identity;
			float yaw = (float)System.Math.Atan2(forward.x, forward.z), pitch = -(float)System.Math.Asin(forward.y / length);
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(yaw, pitch, 0) };
		}
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { q = a.q * b.q };
		public static Vector3 operator *(Quaternion r, Vector3 v) => Vector3.From(N.Vector3.Transform(v.n, r.q));
	}

	public static class Mathf {
		public const float PI = (float)System.Math.PI;
		public static float Abs(float f) => System.Math.Abs(f);
		public static float Atan2(float y, float x) => (float)System.Math.Atan2(y, x);
		/// <summary>
		/// System.Math.Clamp throws when min is greater than max, unlike Unity's Mathf.Clamp, which
		/// does not throw.
		/// </summary>
		public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
		public static float Clamp01(float value) => Clamp(value, 0, 1);
		public static float Round(float f) => (float)System.Math.Round(f);
		// A critically damped spring toward target that takes about smoothTime to get there, stepped
		// by Time.deltaTime; with time stopped it stays where it is.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			// Unlike Unity's SmoothDamp, this stub takes no maximum speed and does not stop the
			// value from passing the target.
			float omega = 2 / System.Math.Max(0.0001f, smoothTime), step = omega * Time.deltaTime;
			float decay = 1 / (1 + step + 0.48f * step * step + 0.235f * step * step * step);
			float change = current - target, temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			return target + (change + temp) * decay;
		}
	}

	public static class Random {
		static readonly System.Random generator = new System.Random();
		/// <summary>An int from min up to max, max left out.</summary>
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
	}

	public struct Color {
		public float r, g, b, a;
		public static Color cyan => new Color { g = 1, b = 1, a = 1 };
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f };
	}
}
