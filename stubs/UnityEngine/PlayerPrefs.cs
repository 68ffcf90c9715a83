// Stand-in for Unity 4's UnityEngine.PlayerPrefs (the engine can't be had here): kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> s_Prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return s_Prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { s_Prefs[key] = value; }
		public static void SetFloat(string key, float value) { s_Prefs[key] = value; }
		public static void SetString(string key, string value) { s_Prefs[key] = value; }
	}
}
