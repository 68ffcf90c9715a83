// Stand-in for Unity 4's UnityEngine.Application (the engine can't be had here): the loaded scene and
// level loads; OpenURL and Quit say what they were asked, as there is no device.
using System;

namespace UnityEngine
{
	public static class Application
	{
		internal static string s_LoadedLevelName = string.Empty;
		internal static RuntimePlatform s_Platform = RuntimePlatform.WindowsEditor;

		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static RuntimePlatform platform { get { return s_Platform; } }

		// Loads at the end of this frame.
		public static void LoadLevelAsync(string levelName) { Engine.s_PendingLoad = levelName; }

		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); }
	}
}
