// Stand-in for the Unity engine: transforms and the plain maths types. Unity's axes: +Y up, +Z forward,
// a positive X angle pitches down; Euler angles apply Z, then X, then Y, and read back in [0, 360).
using System;
using N = System.Numerics;

namespace UnityEngine {
	public class Transform : Component {
		Transform parentTransform;
		Vector3 localPosition;
		N.Quaternion localRotation = N.Quaternion.Identity;

		N.Quaternion worldRotation {
			get => parentTransform ? parentTransform.worldRotation * localRotation : localRotation;
			set => localRotation = parentTransform ? N.Quaternion.Inverse(parentTransform.worldRotation) * value : value;
		}

		public Vector3 position {
			get => parentTransform ? parentTransform.position + Turn(parentTransform.worldRotation, localPosition) : localPosition;
			set => localPosition = parentTransform ? Turn(N.Quaternion.Inverse(parentTransform.worldRotation), value - parentTransform.position) : value;
		}

		public Quaternion rotation { get => new Quaternion(worldRotation); set => worldRotation = value.numerics; }
		public Vector3 eulerAngles { get => ToEuler(worldRotation); set => worldRotation = FromEuler(value); }
		public Vector3 localEulerAngles { get => ToEuler(localRotation); set => localRotation = FromEuler(value); }
		public Vector3 forward => Turn(worldRotation, new Vector3(0, 0, 1));

		// Keeps the world position and rotation.
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 p = position;
				N.Quaternion r = worldRotation;
				parentTransform = value;
				position = p;
				worldRotation = r;
			}
		}

		// Both in the object's own space.
		public void Translate(float x, float y, float z) {
			position += Turn(worldRotation, new Vector3(x, y, z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRotation *= FromEuler(new Vector3(xAngle, yAngle, zAngle));
		}

		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.magnitude == 0) return;
			worldRotation = N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.x, d.z), -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), 0);
		}

		public void LookAt(Transform target) {
			if (target) LookAt(target.position);
		}

		internal bool IsChildOf(Transform parent) => this == parent || (parentTransform && parentTransform.IsChildOf(parent));

		static Vector3 Turn(N.Quaternion q, Vector3 v) {
			N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q);
			return new Vector3(r.X, r.Y, r.Z);
		}

		static N.Quaternion FromEuler(Vector3 e) => N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad);

		internal static Vector3 ToEuler(N.Quaternion q) {
			Vector3 f = Turn(q, new Vector3(0, 0, 1)), r = Turn(q, new Vector3(1, 0, 0)), u = Turn(q, new Vector3(0, 1, 0));
			float x = MathF.Asin(Math.Clamp(-f.y, -1, 1));
			bool straightUpOrDown = MathF.Abs(f.y) > 0.9999f;
			float y = straightUpOrDown ? MathF.Atan2(-r.z, r.x) : MathF.Atan2(f.x, f.z);
			float z = straightUpOrDown ? 0 : MathF.Atan2(r.y, u.y);
			return new Vector3(Degrees(x), Degrees(y), Degrees(z));
		}

		static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// Any index other than 0 or 1 reads z here, and there is no setter; Unity's indexer also
		/// writes and throws IndexOutOfRangeException outside 0 to 2.
		/// </summary>
		public float this[int index] => index == 0 ? x : index == 1 ? y : z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 d = target - current;
			float distance = d.magnitude;
			return distance <= maxDistanceDelta ? target : current + d / distance * maxDistanceDelta;
		}

		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	/// <summary>
	/// Empty in this stub; Unity's Vector2 has x, y and its own maths.
	/// </summary>
	public struct Vector2 {
	}

	public struct Quaternion {
		public float x, y, z, w;

		internal Quaternion(N.Quaternion q) {
			x = q.X;
			y = q.Y;
			z = q.Z;
			w = q.W;
		}

		internal N.Quaternion numerics => new N.Quaternion(x, y, z, w);
		public Vector3 eulerAngles => Transform.ToEuler(numerics);

		public override string ToString() => FormattableString.Invariant($"({x:F3}, {y:F3}, {z:F3}, {w:F3})");
	}

	public static class Mathf {
		public const float Rad2Deg = 180 / MathF.PI;
		public const float Deg2Rad = MathF.PI / 180;
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static int RoundToInt(float f) => (int)MathF.Round(f);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		// The upper bound is excluded.
		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
	}
}
