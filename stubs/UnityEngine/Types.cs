// Stand-in for the Unity engine's value types and services: vectors, colours, textures, materials,
// resources, maths, logging, player preferences, application and time. Nothing renders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Console-bound versions of the engine types the game code uses, so it runs under the test
	/// host without a renderer.
	/// </summary>
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public override string ToString() { return string.Format("({0}, {1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		/// <summary>
		/// Compares components exactly, unlike Unity, whose == also counts vectors less than about
		/// 1e-5 apart as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return string.Format("({0:0.###}, {1:0.###}, {2:0.###})", x, y, z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public override string ToString() { return string.Format("RGBA({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})", r, g, b, a); }
	}

	public enum TextureFormat { ARGB32 }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		public void SetPixels(Color[] colors) { _pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		/// <summary>
		/// No clamping or wrapping as in Unity: an x past the width reads into the next row, and a
		/// point outside the array throws.
		/// </summary>
		public Color GetPixel(int x, int y) { return _pixels[y * width + x]; }
	}

	public class Material : Object
	{
	}

	public class MeshRenderer : Component
	{
		public Material material;
	}

	public static class Resources
	{
		/// <summary>The art is not in this repository: a Material comes back blank, named by its path.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			return systemTypeInstance == typeof(Material) ? new Material { name = path } : null;
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class Mathf
	{
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held only in this public in-memory dictionary, unlike Unity, which keeps them between
		/// runs; the tests clear it directly.
		/// </summary>
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Application
	{
		public static string loadedLevelName;

		public static string persistentDataPath { get { return Environment.CurrentDirectory; } }
		public static string version { get { return typeof(Application).Assembly.GetName().Version.ToString(); } }

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Console.WriteLine("LoadLevel " + name);
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
	}

	public static class Time
	{
		public static float deltaTime;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}
