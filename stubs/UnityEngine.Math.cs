// A plain stand-in for the Unity engine's math types, written from the scripts' calls: vectors,
// rotations in degrees, Mathf and Color.
using System;

namespace UnityEngine
{
	/* ============================ Vector2 ============================ */
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y);

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 toTarget = target - current;
			float distance = toTarget.magnitude;
			if (distance <= maxDistanceDelta || distance == 0) return target;
			return current + toTarget * (maxDistanceDelta / distance);
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static Vector2 operator *(float d, Vector2 a) => a * d;

		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	/* ============================ Vector3 ============================ */
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>Degrees, positive where from turns to to counterclockwise about axis.</summary>
		public static float SignedAngle(Vector3 from, Vector3 to, Vector3 axis)
		{
			float lengths = from.magnitude * to.magnitude;
			if (lengths < 1e-10f) return 0f;
			float angle = MathF.Acos(Math.Clamp(Dot(from, to) / lengths, -1f, 1f)) * 180f / MathF.PI;
			return Dot(axis, Cross(from, to)) < 0 ? -angle : angle;
		}

		/// <summary>A critically damped spring over one step of game time.</summary>
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			float omega = 2f / smoothTime;
			// Unlike Unity, whose SmoothDamp advances by Time.deltaTime and stops at the target
			// rather than overshoot it, this stub always advances one Engine.FIXED_STEP and has no
			// overshoot check.
			float x = omega * Engine.FIXED_STEP;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + omega * change) * Engine.FIXED_STEP;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			return target + (change + temp) * decay;
		}

		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	/* ============================ Quaternion ============================ */
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>Degrees; z first, then x, then y.</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, new Vector3(1, 0, 0)) * AngleAxis(z, Vector3.forward);
		}

		/// <summary>Identity where a vector is zero; opposite vectors turn about an axis across from.</summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			float lengths = fromDirection.magnitude * toDirection.magnitude;
			if (lengths < 1e-10f) return identity;
			Vector3 axis = Vector3.Cross(fromDirection, toDirection);
			float w = lengths + Vector3.Dot(fromDirection, toDirection);
			if (w < 1e-6f * lengths)
			{
				axis = Vector3.Cross(fromDirection, new Vector3(1, 0, 0));
				if (axis.magnitude < 1e-6f * lengths) axis = Vector3.Cross(fromDirection, Vector3.up);
				w = 0;
			}
			return Normalize(new Quaternion(axis.x, axis.y, axis.z, w));
		}

		internal static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			float half = degrees * MathF.PI / 360f;
			Vector3 v = axis.normalized * MathF.Sin(half);
			return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
		}

		internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		static Quaternion Normalize(Quaternion q)
		{
			float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			// Unlike Unity, which returns the plain product, this stub normalizes every product of
			// two rotations.
			return Normalize(new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z));
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	/* ============================ Mathf, Color ============================ */
	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		/// <summary>1 for zero, as the engine's.</summary>
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public static Color red => new Color(1, 0, 0);
	}
}
