/*
 * Stands in for the Unity engine; it is not Unity. Its vector, rotation and colour types, Mathf
 * and Random, with System.Numerics carrying the math. As in Unity, +z is forward and +y is up.
 */
using System.Globalization;
using Numerics = System.Numerics;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)System.Math.Sqrt (sqrMagnitude); } }
		public Vector3 normalized { get { float length = magnitude; return length > 1e-5f ? this / length : zero; } }

		public static float Dot (Vector3 lhs, Vector3 rhs) {
			return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		internal Numerics.Vector3 numerics { get { return new Numerics.Vector3 (x, y, z); } }

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		Numerics.Quaternion value;

		Quaternion (Numerics.Quaternion value) {
			this.value = value;
		}

		public static Quaternion identity { get { return new Quaternion (Numerics.Quaternion.Identity); } }

		/*
		 * Degrees about z, then x, then y, as in Unity.
		 */
		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion (Numerics.Quaternion.CreateFromYawPitchRoll (y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));
		}

		/*
		 * The rotation that turns +z to forward, keeping +y as near to upwards as it can.
		 */
		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) {
			Numerics.Vector3 ahead = Numerics.Vector3.Normalize (forward.numerics);
			Numerics.Vector3 right = Numerics.Vector3.Normalize (Numerics.Vector3.Cross (upwards.numerics, ahead));
			Numerics.Vector3 up = Numerics.Vector3.Cross (ahead, right);
			var basis = new Numerics.Matrix4x4 (right.X, right.Y, right.Z, 0, up.X, up.Y, up.Z, 0, ahead.X, ahead.Y, ahead.Z, 0, 0, 0, 0, 1);
			return new Quaternion (Numerics.Quaternion.CreateFromRotationMatrix (basis));
		}

		public static Quaternion Inverse (Quaternion rotation) {
			return new Quaternion (Numerics.Quaternion.Inverse (rotation.value));
		}

		/*
		 * t is clamped to 0..1.
		 */
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			return new Quaternion (Numerics.Quaternion.Slerp (a.value, b.value, System.Math.Clamp (t, 0, 1)));
		}

		/*
		 * The angle in degrees between two rotations.
		 */
		public static float Angle (Quaternion a, Quaternion b) {
			float dot = System.Math.Min (System.Math.Abs (Numerics.Quaternion.Dot (a.value, b.value)), 1);
			return (float)System.Math.Acos (dot) * 2 / Mathf.Deg2Rad;
		}

		public static Quaternion operator * (Quaternion lhs, Quaternion rhs) {
			return new Quaternion (lhs.value * rhs.value);
		}

		public static Vector3 operator * (Quaternion rotation, Vector3 point) {
			Numerics.Vector3 turned = Numerics.Vector3.Transform (point.numerics, rotation.value);
			return new Vector3 (turned.X, turned.Y, turned.Z);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color (1, 0, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1, 1); } }
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(System.Math.PI / 180);

		public static float Cos (float f) { return (float)System.Math.Cos (f); }
		public static float Sin (float f) { return (float)System.Math.Sin (f); }

		/*
		 * Runs from 0 up to length and back, over and over.
		 */
		public static float PingPong (float t, float length) {
			float repeat = t - (float)System.Math.Floor (t / (length * 2)) * length * 2;
			return length - System.Math.Abs (repeat - length);
		}
	}

	/*
	 * InitState seeds it, so that a run repeats.
	 */
	public static class Random
	{
		static System.Random generator = new System.Random ();

		public static void InitState (int seed) {
			generator = new System.Random (seed);
		}

		/*
		 * max is exclusive; with max at or below min, min.
		 */
		public static int Range (int min, int max) {
			return max > min ? generator.Next (min, max) : min;
		}
	}
}
