// Plain stand-in of the Unity engine (not Unity itself): values, math, random numbers, time, debug output.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2 (0, 0);
		public static Vector2 down => new Vector2 (0, -1);
		public float magnitude => (float)Math.Sqrt (x * x + y * y);
		public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

		public static Vector2 operator + (Vector2 a, Vector2 b) => new Vector2 (a.x + b.x, a.y + b.y);
		public static Vector2 operator - (Vector2 a, Vector2 b) => new Vector2 (a.x - b.x, a.y - b.y);
		public static Vector2 operator * (Vector2 a, float d) => new Vector2 (a.x * d, a.y * d);
		public static bool operator == (Vector2 a, Vector2 b) => SqrMagnitude (a - b) < 1e-10f;
		public static bool operator != (Vector2 a, Vector2 b) => !(a == b);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);

		public static float Dot (Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
		public static float SqrMagnitude (Vector2 a) => Dot (a, a);
		public override bool Equals (object other) => other is Vector2 v && this == v;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode ();
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 one => new Vector3 (1, 1, 1);
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);

		/// <summary>Moves at most maxDistanceDelta toward target and lands exactly on it.</summary>
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 way = target - current;
			float distance = way.magnitude;
			return distance <= maxDistanceDelta ? target : current + way * (maxDistanceDelta / distance);
		}
		public override bool Equals (object other) => other is Vector3 v && this == v;
		public override int GetHashCode () => x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode ();
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public bool Contains (Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public static class Mathf {
		public const float Rad2Deg = (float)(180 / Math.PI);
		public static float Acos (float f) => (float)Math.Acos (f);
		public static float Ceil (float f) => (float)Math.Ceiling (f);
	}

	public static class Random {
		static System.Random random = new System.Random ();

		/// <summary>
		/// The same seed gives a different number sequence here than in Unity, since System.Random
		/// is another generator.
		/// </summary>
		public static void InitState (int seed) => random = new System.Random (seed);
		public static int Range (int min, int max) => random.Next (min, max);
		/// <summary>
		/// Unity's float Range includes max; here NextDouble stays below 1, so max itself never
		/// comes out.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	public static class Time {
		/// <summary>The scaled clock, the sum of each frame's float deltaTime.</summary>
		internal static double now;

		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; internal set; }
		public static float time => (float)now;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1080 by 1920 pixels here, whatever the window, where Unity reports the actual
		/// screen or window size.
		/// </summary>
		public static int width => 1080;
		public static int height => 1920;
	}

	public static class Resources {
		/// <summary>Nothing is loaded from disk here, so there is nothing to unload.</summary>
		public static void UnloadUnusedAssets () { }
	}

	public class HideInInspector : Attribute { }
}
