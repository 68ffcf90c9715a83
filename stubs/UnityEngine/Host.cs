// Stand-in for the Unity player itself (the engine can't be had here): the one class the example and the
// tests drive. It resets to a fresh state, builds scenes from code, runs frames, sets input and platform,
// reports physics contacts, pauses, resumes and quits the application.
using System;

namespace UnityEngine
{
	public static class Host
	{
		public static void Reset()
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Random.Reset();
			PlayerPrefs.s_Prefs.Clear();
			Application.s_LoadedLevelName = string.Empty;
			Application.s_Platform = RuntimePlatform.WindowsEditor;
			Screen.s_Width = 960; Screen.s_Height = 640;
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			IABAndroid.Reset();
			HeyzapLib.Reset();
			ChartBoostAndroid.Reset();
		}

		// The builder makes the scene's objects; Awake follows once it returns.
		public static void AddScene(string name, Action build)
		{
			Engine.s_Scenes[name] = build;
			if (!Engine.s_SceneOrder.Contains(name)) Engine.s_SceneOrder.Add(name);
		}

		public static void LoadFirstScene(string name) { Engine.LoadLevel(name, false); }

		// A GameObject kept out of the scene, for Instantiate and for Resources.Load by its name.
		public static GameObject MakePrefab(string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.m_IsPrefab = true;
			Engine.s_Resources[name] = prefab;
			return prefab;
		}

		public static void RunFrames(int count, float frameTime = 1f / 60f)
		{
			Engine.AwakenAll();
			for (int i = 0; i < count; i++) Engine.Frame(frameTime);
		}

		public static void SetMouse(Vector3 position) { Input.s_MousePosition = position; }

		public static void SetButton(string buttonName, bool held)
		{
			if (held) Input.s_Held.Add(buttonName); else Input.s_Held.Remove(buttonName);
		}

		public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches; }
		public static void SetPlatform(RuntimePlatform platform) { Application.s_Platform = platform; }
		public static void SetScreen(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }

		// Two colliders touch: each side gets its Collision (normal pointing toward that side; more normals
		// give more contact points), or the trigger messages where either collider is a trigger. phase is
		// "Enter", "Stay" or "Exit".
		public static void Contact(Collider a, Collider b, Vector3 relativeVelocity, Vector3 point, Vector3 normal, string phase = "Enter", params Vector3[] moreNormals)
		{
			if (!a || !b) return;
			if (a.isTrigger || b.isTrigger)
			{
				Engine.Send(a.gameObject, "OnTrigger" + phase, b, true, SendMessageOptions.DontRequireReceiver);
				Engine.Send(b.gameObject, "OnTrigger" + phase, a, true, SendMessageOptions.DontRequireReceiver);
				return;
			}
			Vector3[] normals = new Vector3[moreNormals.Length + 1];
			normals[0] = normal;
			moreNormals.CopyTo(normals, 1);
			Engine.Send(a.gameObject, "OnCollision" + phase, new Collision(b, relativeVelocity, point, normals), true, SendMessageOptions.DontRequireReceiver);
			Engine.Send(b.gameObject, "OnCollision" + phase, new Collision(a, -relativeVelocity, point, Array.ConvertAll(normals, n => -n)), true, SendMessageOptions.DontRequireReceiver);
		}

		public static void PauseApp(bool paused) { Engine.SendToAll("OnApplicationPause", paused, true); }
		public static void QuitApp() { Engine.SendToAll("OnApplicationQuit", null, false); }
	}
}
