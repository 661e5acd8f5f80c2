// Stand-in for the game engine's math types (UnityEngine): vectors, angles, colours, rectangles,
// random numbers.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y){ this.x = x; this.y = y; }

		public static Vector2 zero { get{ return new Vector2(0, 0); } }

		public static Vector2 operator /(Vector2 a, float d){ return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v){ return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v){ return new Vector2(v.x, v.y); }

		/// <summary>
		/// Prints three components, with 0 for z, because it goes through Vector3; Unity's Vector2
		/// prints only x and y.
		/// </summary>
		public override string ToString(){ return ((Vector3)this).ToString(); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z){ this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get{ return new Vector3(0, 0, 0); } }
		public static Vector3 one { get{ return new Vector3(1, 1, 1); } }
		public static Vector3 up { get{ return new Vector3(0, 1, 0); } }
		public static Vector3 down { get{ return new Vector3(0, -1, 0); } }

		public float magnitude { get{ return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public void Normalize(){
			float m = magnitude;
			this = m > 1e-5f ? this / m : zero;
		}

		public static float Distance(Vector3 a, Vector3 b){ return (a - b).magnitude; }

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b){ return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d){ return new Vector3(a.x / d, a.y / d, a.z / d); }

		public override string ToString(){
			// Trailing zeros are dropped, giving (1, 0, 2) where Unity prints a fixed number of
			// decimal places.
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	/// <summary>
	/// A rotation kept as its Euler angles in degrees.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get{ return new Quaternion(); } }

		public static Quaternion Euler(float x, float y, float z){ return Euler(new Vector3(x, y, z)); }
		public static Quaternion Euler(Vector3 euler){ return new Quaternion{ eulerAngles = euler }; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1){ this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString(){
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height){ this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains(Vector2 point){
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public static class Mathf
	{
		public static float Clamp01(float value){ return value < 0 ? 0 : value > 1 ? 1 : value; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max){ return max <= min ? min : random.Next(min, max); }

		/// <summary>The maximum is included.</summary>
		public static float Range(float min, float max){ return min + random.Next(0, 1000001) / 1000000f * (max - min); }
	}
}
