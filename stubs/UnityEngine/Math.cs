// Stand-in for the engine's math types (Vector2, Vector3, Quaternion, Mathf, Color, Random): only the members the game's scripts call, plus internal helpers for the stand-in.
using System;
using System.Globalization;

namespace UnityEngine
{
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

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 down => new Vector3(0f, -1f, 0f);
		public static Vector3 left => new Vector3(-1f, 0f, 0f);
		/// <summary>
		/// Unity makes up, right and one public; here they are internal, as are Dot, Cross and
		/// Scale below, which Unity also exposes publicly.
		/// </summary>
		internal static Vector3 up => new Vector3(0f, 1f, 0f);
		internal static Vector3 right => new Vector3(1f, 0f, 0f);
		internal static Vector3 one => new Vector3(1f, 1f, 1f);

		public float magnitude => (float)Math.Sqrt((double)x * x + (double)y * y + (double)z * z);
		public float sqrMagnitude => x * x + y * y + z * z;

		internal Vector3 normalized
		{
			get
			{
				float m = magnitude;
				return m > 1e-5f ? this * (1f / m) : zero;
			}
		}

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta)
		{
			float cm = current.magnitude;
			float tm = target.magnitude;
			if (cm < 1e-5f || tm < 1e-5f)
			{
				Vector3 d = target - current;
				float dm = d.magnitude;
				return dm <= maxMagnitudeDelta || dm == 0f ? target : current + d * (maxMagnitudeDelta / dm);
			}
			Vector3 a = current * (1f / cm);
			Vector3 b = target * (1f / tm);
			float mag = MoveTowards(cm, tm, maxMagnitudeDelta);
			double dot = Math.Max(-1.0, Math.Min(1.0, (double)Dot(a, b)));
			double angle = Math.Acos(dot);
			if (angle < 1e-6)
				return b * mag;
			Vector3 perp = b - a * (float)dot;
			if (perp.magnitude < 1e-5f)
			{
				// Nearly opposite: turn through any plane holding current.
				perp = Cross(a, up);
				if (perp.magnitude < 1e-5f)
					perp = Cross(a, right);
			}
			perp = perp.normalized;
			double step = Math.Min(angle, (double)maxRadiansDelta);
			return (a * (float)Math.Cos(step) + perp * (float)Math.Sin(step)) * mag;
		}

		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

		internal static Vector3 Cross(Vector3 a, Vector3 b) =>
			new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		internal static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

		internal static Vector3 Divide(Vector3 a, Vector3 b) =>
			new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

		static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Math.Abs(target - current) <= maxDelta)
				return target;
			return current + Math.Sign(target - current) * maxDelta;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

		public override bool Equals(object o) => o is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public override string ToString() => "(" + MathText.F(x, 2) + ", " + MathText.F(y, 2) + ", " + MathText.F(z, 2) + ")";
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero => new Vector2(0f, 0f);

		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);

		public override bool Equals(object o) => o is Vector2 v && x.Equals(v.x) && y.Equals(v.y);
		public override int GetHashCode() => HashCode.Combine(x, y);
		public override string ToString() => "(" + MathText.F(x, 2) + ", " + MathText.F(y, 2) + ")";
	}

	public struct Quaternion
	{
		/// <summary>
		/// Unity's Quaternion has public x, y, z and w fields and a public four-float constructor;
		/// both are internal here.
		/// </summary>
		internal float x;
		internal float y;
		internal float z;
		internal float w;

		internal Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);

		/// <summary>
		/// This overload is internal here, while Unity's LookRotation with an up vector is public.
		/// </summary>
		internal static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f.sqrMagnitude == 0f)
				return identity;
			Vector3 r = Vector3.Cross(up, f);
			if (r.magnitude < 1e-5f)
				return FromTo(Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}

		// Rotation whose columns are the images of right, up and forward.
		static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m01 = u.x, m02 = f.x;
			double m10 = r.y, m11 = u.y, m12 = f.y;
			double m20 = r.z, m21 = u.z, m22 = f.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw, s;
			if (trace > 0)
			{
				s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = s / 4; qx = (m21 - m12) / s; qy = (m02 - m20) / s; qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s; qx = s / 4; qy = (m01 + m10) / s; qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s; qx = (m01 + m10) / s; qy = s / 4; qz = (m12 + m21) / s;
			}
			else
			{
				s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s; qx = (m02 + m20) / s; qy = (m12 + m21) / s; qz = s / 4;
			}
			return Normalize(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
		}

		static Quaternion FromTo(Vector3 from, Vector3 to)
		{
			Vector3 a = from.normalized;
			Vector3 b = to.normalized;
			float dot = Mathf.Clamp(Vector3.Dot(a, b), -1f, 1f);
			Vector3 axis = Vector3.Cross(a, b);
			if (axis.magnitude < 1e-5f)
			{
				if (dot > 0f)
					return identity;
				axis = Vector3.Cross(a, Vector3.up);
				if (axis.magnitude < 1e-5f)
					axis = Vector3.Cross(a, Vector3.right);
				return AngleAxis(180f, axis);
			}
			return AngleAxis((float)(Math.Acos(dot) * 180.0 / Math.PI), axis);
		}

		internal static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		/// <summary>
		/// Unity rotates a vector with the quaternion's * operator, which this stub lacks; the
		/// stub's Camera calls Rotate instead.
		/// </summary>
		internal static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Inverse, AngleAxis and Euler are internal here; Unity exposes all three publicly.
		/// </summary>
		internal static Quaternion Inverse(Quaternion q)
		{
			float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
			if (n == 0f)
				return q;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		internal static Quaternion Normalize(Quaternion q)
		{
			double n = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
			if (n < 1e-9)
				return identity;
			return new Quaternion((float)(q.x / n), (float)(q.y / n), (float)(q.z / n), (float)(q.w / n));
		}

		internal static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			if (n.sqrMagnitude == 0f)
				return identity;
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		// Engine order: Z first, then X, then Y (q = qy * qx * qz).
		internal static Quaternion Euler(Vector3 degrees) =>
			Mul(Mul(AngleAxis(degrees.y, Vector3.up), AngleAxis(degrees.x, Vector3.right)), AngleAxis(degrees.z, Vector3.forward));

		/// <summary>
		/// Unity gives these angles through the public eulerAngles property, which this stub lacks;
		/// both give each angle in the 0 to 360 range.
		/// </summary>
		internal Vector3 ToEuler()
		{
			Quaternion q = Normalize(this);
			double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
			double r00 = 1 - 2 * (qy * qy + qz * qz), r01 = 2 * (qx * qy - qw * qz), r02 = 2 * (qx * qz + qw * qy);
			double r10 = 2 * (qx * qy + qw * qz), r11 = 1 - 2 * (qx * qx + qz * qz), r12 = 2 * (qy * qz - qw * qx);
			double r22 = 1 - 2 * (qx * qx + qy * qy);
			double cx = Math.Sqrt(r10 * r10 + r11 * r11);
			double ex = Math.Atan2(-r12, cx), ey, ez;
			if (cx > 0.1)
			{
				ey = Math.Atan2(r02, r22);
				ez = Math.Atan2(r10, r11);
			}
			else
			{
				// Near pitch +90 only y - z, near -90 only y + z is well defined: take it from the
				// quaternion (well conditioned there), y from the matrix, and z = 0 at the gimbal lock itself.
				bool down = r12 < 0;
				double c = down ? 2 * Math.Atan2(qy - qz, qw + qx) : 2 * Math.Atan2(qy + qz, qw - qx);
				ey = cx < 1e-6 ? c : Math.Atan2(r02, r22);
				ez = down ? ey - c : c - ey;
			}
			return new Vector3(Deg360(ex), Deg360(ey), Deg360(ez));
		}

		static float Deg360(double radians)
		{
			double a = radians * 180.0 / Math.PI % 360.0;
			if (a < 0)
				a += 360.0;
			float f = (float)a;
			return f >= 360f - 1e-4f || f < 1e-4f ? 0f : f;
		}

		public override bool Equals(object o) => o is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		public override int GetHashCode() => HashCode.Combine(x, y, z, w);
		public override string ToString() => "(" + MathText.F(x, 5) + ", " + MathText.F(y, 5) + ", " + MathText.F(z, 5) + ", " + MathText.F(w, 5) + ")";
	}

	public struct Color
	{
		/// <summary>
		/// Unity's Color has public r, g, b and a fields; here they are internal.
		/// </summary>
		internal float r;
		internal float g;
		internal float b;
		internal float a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public static Color red => new Color(1f, 0f, 0f);
		public static Color blue => new Color(0f, 0f, 1f);
		public static Color black => new Color(0f, 0f, 0f);

		public override bool Equals(object o) => o is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => "RGBA(" + MathText.F(r, 3) + ", " + MathText.F(g, 3) + ", " + MathText.F(b, 3) + ", " + MathText.F(a, 3) + ")";
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
				return min;
			if (value > max)
				return max;
			return value;
		}

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3((float)(rng.NextDouble() * 2 - 1), (float)(rng.NextDouble() * 2 - 1), (float)(rng.NextDouble() * 2 - 1));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}
	}

	static class MathText
	{
		// Invariant culture, and no "-0.00" (as the engine prints).
		internal static string F(float v, int decimals)
		{
			string s = v.ToString("F" + decimals, CultureInfo.InvariantCulture);
			return s.StartsWith("-") && s.Trim('-', '0', '.') == "" ? s.Substring(1) : s;
		}
	}
}
