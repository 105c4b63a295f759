// Stand-in for Unity's engine (UnityEngine): its value types and the static services that the game's scripts read.
using System.Collections.Generic;
using static System.MathF;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => default;
		public float magnitude => Sqrt(x * x + y * y + z * z);
		/// <summary>
		/// Any index other than 0 or 1 gives z, unlike Unity, which throws for indexes outside 0 to
		/// 2.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static Vector3 operator *(float f, Vector3 a) => a * f;
		/// <summary>
		/// An exact comparison, unlike Unity's ==, which treats nearly equal vectors as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && v == this;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		// The angle in degrees between two directions.
		public static float Angle(Vector3 a, Vector3 b)
		{
			float m = a.magnitude * b.magnitude;
			return m == 0 ? 0 : Acos(System.Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / m, -1, 1)) * 180 / PI;
		}

		// Critically damped approach of the target over about smoothTime seconds of this frame's time.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
		{
			// Has no maxSpeed limit or overshoot check, unlike Unity. A smoothTime of 0 divides by
			// zero here, where Unity clamps it to a small minimum.
			float omega = 2 / smoothTime, x = omega * Time.deltaTime;
			float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
			var change = current - target;
			var temp = (velocity + omega * change) * Time.deltaTime;
			velocity = (velocity - omega * temp) * decay;
			return target + (change + temp) * decay;
		}
	}

	// Holds a rotation as its Euler angles.
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => default;
	}

	public struct Matrix4x4
	{
		public Vector3 position, scale;
		public Quaternion rotation;
		public static Matrix4x4 TRS(Vector3 p, Quaternion r, Vector3 s) => new Matrix4x4 { position = p, rotation = r, scale = s };
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum ScaleMode { StretchToFill, ScaleToFit }

	public enum KeyCode { W, A, S, D, Space, Escape }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set => rng = new System.Random(value); }
		public static int Range(int min, int max) => rng.Next(min, max);
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool showCursor = true;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static bool HasKey(string key) => ints.ContainsKey(key);
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		public static void SetInt(string key, int value) => ints[key] = value;
		/// <summary>
		/// Stores nothing, so values last only while the process runs, unlike in Unity, which
		/// writes them to disk.
		/// </summary>
		public static void Save() { }
		public static void DeleteAll() => ints.Clear();
	}

	// The keys that the host holds this frame, against those of the last frame.
	public static class Input
	{
		internal static HashSet<KeyCode> now = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		public static bool anyKey => now.Count > 0;
		public static bool GetKey(KeyCode k) => now.Contains(k);
		public static bool GetKeyDown(KeyCode k) => now.Contains(k) && !last.Contains(k);
		public static bool GetKeyUp(KeyCode k) => !now.Contains(k) && last.Contains(k);
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) => Engine.toLoad = name;
		public static void Quit() => Engine.quit = true;
	}
}
