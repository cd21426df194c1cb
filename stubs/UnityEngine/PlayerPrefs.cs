// Stand-in for Unity's engine: PlayerPrefs, an in-memory key/value table (kept across Host.Reset).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		/// <summary>
		/// Values live only as long as this process and are never written to disk, unlike Unity,
		/// which keeps them between runs of the app.
		/// </summary>
		static readonly Dictionary<string, object> table = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { table[key] = value; }
		public static void SetFloat(string key, float value) { table[key] = value; }
		public static void SetString(string key, string value) { table[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return table.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return table.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return table.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return table.ContainsKey(key); }
		public static void DeleteAll() { table.Clear(); }
	}
}
