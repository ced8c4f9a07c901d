// A stand-in for the Unity engine: its value types, with only the members the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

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

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>
		/// Drops trailing zeros and prints a negative zero as 0, unlike Unity, which prints a fixed
		/// count of decimals.
		/// </summary>
		public override string ToString()
		{
			return string.Format("({0:0.###}, {1:0.###}, {2:0.###})", x + 0f, y + 0f, z + 0f);
		}
	}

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

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		static Quaternion Axis(float degrees, int axis)
		{
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			float c = (float)Math.Cos(half);
			return new Quaternion(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0, c);
		}

		/// <summary>
		/// Unity's order: around z, then x, then y.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return Axis(y, 1) * Axis(x, 0) * Axis(z, 2);
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public Vector3 eulerAngles
		{
			get
			{
				float m02 = 2 * (x * z + w * y);
				float m12 = 2 * (y * z - w * x);
				float m22 = 1 - 2 * (x * x + y * y);
				float m10 = 2 * (x * y + w * z);
				float m11 = 1 - 2 * (x * x + z * z);
				double ex = Math.Asin(Math.Max(-1, Math.Min(1, -m12)));
				double ey = Math.Atan2(m02, m22);
				double ez = Math.Atan2(m10, m11);
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		static float Degrees(double radians)
		{
			// Rounds to four decimals, unlike Unity, whose eulerAngles keep the full float value;
			// 359.99999 thus rounds to 360 and comes out as 0.
			double d = Math.Round(radians * 180.0 / Math.PI, 4) % 360.0;
			return (float)(d < 0 ? d + 360.0 : d + 0.0);
		}

		public static Quaternion Inverse(Quaternion q)
		{
			return new Quaternion(-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}

		public override string ToString()
		{
			return string.Format("({0:0.####}, {1:0.####}, {2:0.####}, {3:0.####})", x + 0f, y + 0f, z + 0f, w + 0f);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1.0f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		/// <summary>
		/// Gives plain parentheses and up to two decimals, unlike Unity, which writes RGBA( and
		/// three fixed decimals.
		/// </summary>
		public override string ToString()
		{
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}
	}
}
