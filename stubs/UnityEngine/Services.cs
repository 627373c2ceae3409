// Engine stand-in: Unity's Screen, SystemInfo, Debug (to the console, errors kept for the host) and PlayerPrefs (in memory).
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
	public sealed class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
		public static bool showCursor = true;
		public static bool lockCursor;
		/// <summary>
		/// The new size applies at once and fullscreen is ignored, unlike Unity, which switches
		/// resolution at the end of the frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public sealed class SystemInfo
	{
		public static int graphicsShaderLevel { get { return 30; } }
	}

	public sealed class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { string s = message == null ? "Null" : message.ToString(); Host.errors.Add(s); Console.Error.WriteLine("Error: " + s); }
		public static void LogException(Exception exception) { LogError(exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public sealed class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		/// <summary>
		/// Nothing is written here, so prefs last only as long as the process, unlike Unity, which
		/// stores them on disk.
		/// </summary>
		public static void Save() { }
	}
}
