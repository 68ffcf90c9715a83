using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Resets the engine stand-in and the game's static state before each test, captures what the stand-ins
// say on the console, and builds objects as a scene would hold them.
public abstract class GameTest : IDisposable
{
	readonly TextWriter m_Console = Console.Out;
	protected readonly StringWriter Said = new StringWriter();

	// How many times each event given to Listen was broadcast.
	protected readonly System.Collections.Generic.Dictionary<string, int> Heard = new System.Collections.Generic.Dictionary<string, int>();

	protected void Listen(params string[] events)
	{
		foreach (string e in events)
		{
			string name = e;
			Heard[name] = 0;
			Messenger.AddListener(name, () => Heard[name]++);
		}
	}

	protected int Count(string said) { return Said.ToString().Split(said).Length - 1; }

	protected GameTest()
	{
		Host.Reset();
		foreach (Type t in new[] { typeof(Messenger), typeof(Messenger<string>), typeof(Messenger<int>), typeof(Messenger<bool>),
			typeof(Messenger<float>), typeof(Messenger<GameObject>), typeof(Messenger<Vector3>), typeof(CachedPlayerPrefs) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				((IDictionary)f.GetValue(null)).Clear();
		Console.SetOut(Said);
	}

	public void Dispose()
	{
		Console.SetOut(m_Console);
		Assert.DoesNotContain("Exception in", Said.ToString());
	}

	// Registers a scene builder and loads it as the first scene.
	protected static void Scene(string name, Action build)
	{
		Host.AddScene(name, build);
		Host.LoadFirstScene(name);
	}

	protected static GameObject Make(string name, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	protected static GameObject Make(string name, params Type[] components) { return Make(name, Vector3.zero, components); }

	protected static GameObject Tagged(string tag, GameObject go) { go.tag = tag; return go; }

	protected static void Frames(int count) { Host.RunFrames(count); }

	protected static void Seconds(float seconds) { Host.RunFrames((int)Math.Ceiling(seconds * 60f)); }

	// The screen point at the centre of a GUI object.
	protected static Vector3 ScreenPoint(GameObject gui)
	{
		return new Vector3(gui.transform.position.x * Screen.width, gui.transform.position.y * Screen.height, 0f);
	}

	// A mouse press and release over the object.
	protected static void Click(GameObject gui)
	{
		Host.SetMouse(ScreenPoint(gui));
		Host.SetButton("Fire1", true);
		Frames(1);
		Host.SetButton("Fire1", false);
		Frames(1);
	}

	// A touch press and release over the object, on a phone.
	protected static void Tap(GameObject gui)
	{
		Host.SetPlatform(RuntimePlatform.Android);
		Host.SetTouches(new Touch { position = ScreenPoint(gui), phase = TouchPhase.Began });
		Frames(1);
		Host.SetTouches(new Touch { position = ScreenPoint(gui), phase = TouchPhase.Ended });
		Frames(1);
		Host.SetTouches();
	}

	protected static GameObject Button(string name, Vector3 position, params Type[] components)
	{
		GameObject go = Make(name, position, components);
		go.AddComponent<GUITexture>();
		go.transform.localScale = new Vector3(0.2f, 0.1f, 1f);
		return go;
	}
}
