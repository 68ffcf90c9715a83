// Stand-in for the Unity engine's player loop (the engine can't be had here): holds the scene, runs
// frames and sends the scripts' messages by name, as Unity 4 documents them. No renderer, no collision
// detection: the host reports contacts.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs a simulated player loop: each Frame advances game time, awakens and starts new scripts,
	/// runs as many fixed steps with physics as the time allows, then Update, visibility, OnGUI,
	/// due invokes, due destroys, input bookkeeping and any pending level load. Messages go to
	/// script methods found by name through reflection and cached per type, while Instantiate,
	/// Destroy and LoadLevel work on the shared object list.
	/// </summary>
	internal static class Engine
	{
		class Invocation
		{
			public MonoBehaviour m_Target;
			public string m_Method;
			public double m_Due;
			public float m_Rate;
		}

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		internal static List<string> s_SceneOrder = new List<string>();
		internal static Dictionary<string, GameObject> s_Resources = new Dictionary<string, GameObject>();
		internal static string s_PendingLoad;
		// Above zero while script code runs: then Awake is immediate, else it waits for the next frame.
		internal static int s_Dispatch;
		static List<Invocation> s_Invokes = new List<Invocation>();
		static List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static double s_FixedTime;

		internal static void Reset()
		{
			s_Objects.Clear(); s_Scenes.Clear(); s_SceneOrder.Clear(); s_Resources.Clear();
			s_Invokes.Clear(); s_Destroys.Clear();
			s_PendingLoad = null;
			s_Dispatch = 0;
			s_FixedTime = 0;
		}

		internal static List<GameObject> SceneObjects()
		{
			return s_Objects.FindAll(go => go.inScene && go.activeInHierarchy);
		}

		static IEnumerable<MonoBehaviour> Scripts(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour && !c.m_Destroyed) yield return (MonoBehaviour)c;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> methods;
			if (!s_Methods.TryGetValue(type, out methods)) s_Methods[type] = methods = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (methods.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return methods[name] = found;
		}

		// Calls a message on a script; an exception is reported and the game goes on, as in Unity.
		internal static bool Call(MonoBehaviour target, string name, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			s_Dispatch++;
			try
			{
				m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { hasArg ? arg : null });
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException ? e.InnerException : e;
				string where = inner.StackTrace == null ? string.Empty : inner.StackTrace.Split('\n')[0].Trim();
				Console.WriteLine(inner.GetType().Name + " in " + target.GetType().Name + "." + name + ": " + inner.Message + " " + where);
			}
			finally { s_Dispatch--; }
			return true;
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			if (!go.inScene || !go.activeInHierarchy) return;
			bool received = false;
			foreach (MonoBehaviour mb in Scripts(go))
				received |= Call(mb, name, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.WriteLine("SendMessage " + name + " has no receiver!");
		}

		internal static void SendToAll(string name, object arg, bool hasArg)
		{
			foreach (GameObject go in SceneObjects())
				foreach (MonoBehaviour mb in Scripts(go))
					if (go.activeInHierarchy) Call(mb, name, arg, hasArg);
		}

		internal static void AwakeIfRunning(GameObject go)
		{
			if (s_Dispatch > 0) Awaken(go);
		}

		static void Awaken(GameObject go)
		{
			if (!go.inScene || !go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in Scripts(go))
			{
				if (mb.m_Awoken) continue;
				mb.m_Awoken = true;
				Call(mb, "Awake", null, false);
				if (mb.m_Enabled) Call(mb, "OnEnable", null, false);
			}
			foreach (Transform child in go.transform) Awaken(child.gameObject);
		}

		internal static void AwakenAll()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.transform.parent) Awaken(go);
		}

		static void StartAll()
		{
			for (bool started = true; started; )
			{
				started = false;
				AwakenAll();
				foreach (GameObject go in SceneObjects())
					foreach (MonoBehaviour mb in Scripts(go))
						if (mb.m_Awoken && !mb.m_Started && mb.m_Enabled && go.activeInHierarchy)
						{
							mb.m_Started = started = true;
							Call(mb, "Start", null, false);
						}
			}
		}

		static void Broadcast(string name)
		{
			foreach (GameObject go in SceneObjects())
				foreach (MonoBehaviour mb in Scripts(go))
					if (mb.m_Started && mb.m_Enabled && go.activeInHierarchy) Call(mb, name, null, false);
		}

		// OnEnable or OnDisable to the awoken, enabled scripts of an active object and its active children.
		internal static void SendActive(GameObject go, bool active)
		{
			if (!go.activeInHierarchy) return;
			foreach (MonoBehaviour mb in Scripts(go))
				if (mb.m_Awoken && mb.m_Enabled) Call(mb, active ? "OnEnable" : "OnDisable", null, false);
			foreach (Transform child in go.transform) SendActive(child.gameObject, active);
		}

		// Unity's serializer never leaves a script's public string, array or [Serializable] field null.
		internal static void InitSerializedFields(object target)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.IsNotSerialized || f.GetValue(target) != null || f.DeclaringType.Namespace == "UnityEngine") continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, string.Empty);
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (IsSerializableClass(t))
				{
					object value = Activator.CreateInstance(t, true);
					InitSerializedFields(value);
					f.SetValue(target, value);
				}
			}
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
				&& t.Assembly != typeof(object).Assembly;
		}

		// Instantiate: a deep copy of the object's hierarchy; references into it point at the copies.
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(source, map);
			foreach (KeyValuePair<object, object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
					((Component)pair.Value).OnCloned();
				}
			copy.name = source.name + "(Clone)";
			copy.transform.m_LocalPosition = place ? position : source.transform.position;
			copy.transform.m_LocalRotation = place ? rotation : source.transform.rotation;
			copy.transform.m_LocalScale = source.transform.localScale;
			AwakeIfRunning(copy);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_ActiveSelf = source.m_ActiveSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.m_LocalPosition = source.transform.m_LocalPosition;
			copy.transform.m_LocalRotation = source.transform.m_LocalRotation;
			copy.transform.m_LocalScale = source.transform.m_LocalScale;
			foreach (Component c in source.m_Components)
				if (!(c is Transform) && !c.m_Destroyed) map[c] = copy.Attach(c.GetType());
			foreach (Transform child in source.transform)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.m_Parent = copy.transform;
				copy.transform.m_Children.Add(childCopy.transform);
			}
			return copy;
		}

		// Scripts copy their public fields; the engine's own components copy all of theirs.
		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				// Private fields marked SerializeField, which Unity's Instantiate does copy, stay
				// at their defaults here, because only public fields of script types pass the test
				// below.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((engine || f.IsPublic) && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(copy, CopyValue(f.GetValue(source), map));
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type t = value.GetType();
			if (t.IsArray)
			{
				Array source = (Array)value, copy = Array.CreateInstance(t.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			if (!IsSerializableClass(t)) return value;
			object result = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
				f.SetValue(result, CopyValue(f.GetValue(value), map));
			return result;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				// A Transform is skipped without any message, where Unity logs an error that it
				// cannot be destroyed.
				if (c is Transform) return;
				if (c is MonoBehaviour && c.m_Awoken)
				{
					if (((MonoBehaviour)c).m_Enabled && c.gameObject.activeInHierarchy) Call((MonoBehaviour)c, "OnDisable", null, false);
					Call((MonoBehaviour)c, "OnDestroy", null, false);
				}
				obj.m_Destroyed = true;
				if (c != null) c.gameObject.m_Components.Remove(c);
				return;
			}
			SendActive(go, false);
			List<GameObject> all = new List<GameObject>();
			CollectTree(go, all);
			foreach (GameObject g in all)
				foreach (MonoBehaviour mb in Scripts(g))
					if (mb.m_Awoken) Call(mb, "OnDestroy", null, false);
			foreach (GameObject g in all)
			{
				g.m_Destroyed = true;
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
			}
			if (!ReferenceEquals(go.transform.m_Parent, null)) go.transform.m_Parent.m_Children.Remove(go.transform);
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Invokes.RemoveAll(i => i.m_Target.m_Destroyed);
		}

		static void CollectTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform) CollectTree(child.gameObject, all);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate)
		{
			s_Invokes.Add(new Invocation { m_Target = target, m_Method = method, m_Due = Time.s_Time + time, m_Rate = rate });
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return s_Invokes.Exists(i => ReferenceEquals(i.m_Target, target) && i.m_Method == method);
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_Invokes.RemoveAll(i => ReferenceEquals(i.m_Target, target) && (method == null || i.m_Method == method));
		}

		static void RunInvokes()
		{
			List<Invocation> due = s_Invokes.FindAll(i => i.m_Due <= Time.s_Time + 1e-6);
			due.Sort((a, b) => a.m_Due.CompareTo(b.m_Due));
			foreach (Invocation i in due)
			{
				if (!s_Invokes.Contains(i)) continue;
				if (i.m_Rate > 0f) i.m_Due += i.m_Rate; else s_Invokes.Remove(i);
				if (i.m_Target) Call(i.m_Target, i.m_Method, null, false);
			}
		}

		static void RunDestroys()
		{
			List<KeyValuePair<Object, double>> due = s_Destroys.FindAll(d => d.Value <= Time.s_Time + 1e-6);
			s_Destroys.RemoveAll(d => d.Value <= Time.s_Time + 1e-6);
			foreach (KeyValuePair<Object, double> d in due) DestroyNow(d.Key);
		}

		// OnBecameVisible / OnBecameInvisible when a renderer's position enters or leaves the main camera's screen.
		static void UpdateVisibility()
		{
			Camera cam = Camera.main;
			foreach (GameObject go in SceneObjects())
				foreach (Component c in go.m_Components.ToArray())
				{
					Renderer r = c as Renderer;
					if (r == null) continue;
					// Unity judges visibility by the renderer's bounds against every camera, while
					// here only the object's position against the main camera counts.
					Vector3 p = cam ? cam.WorldToScreenPoint(r.transform.position) : Vector3.zero;
					bool visible = cam && r.enabled && p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
					if (visible == r.m_Visible) continue;
					r.m_Visible = visible;
					Send(go, visible ? "OnBecameVisible" : "OnBecameInvisible", null, false, SendMessageOptions.DontRequireReceiver);
				}
		}

		internal static void Frame(float frameTime)
		{
			Time.s_DeltaTime = frameTime * Time.timeScale;
			Time.s_Time += Time.s_DeltaTime;
			StartAll();
			Time.s_InFixedUpdate = true;
			// Unlike Unity, which caps the fixed steps in one frame by its maximum allowed
			// timestep, this loop runs every step owed, so one long frameTime runs many
			// FixedUpdates.
			while (s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
			{
				s_FixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.s_InFixedUpdate = false;
			Broadcast("Update");
			UpdateVisibility();
			// Unity calls OnGUI several times per frame, once per GUI event such as layout and
			// repaint, but here it runs once.
			Broadcast("OnGUI");
			RunInvokes();
			RunDestroys();
			Input.EndFrame();
			if (s_PendingLoad != null) LoadLevel(s_PendingLoad, true);
		}

		internal static void LoadLevel(string name, bool sendLoaded)
		{
			s_PendingLoad = null;
			if (!s_Scenes.ContainsKey(name))
			{
				Console.WriteLine("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in s_Objects.ToArray())
				if (go.inScene && !go.transform.parent && !go.m_DontDestroy) DestroyNow(go);
			Application.s_LoadedLevelName = name;
			s_Scenes[name]();
			AwakenAll();
			if (sendLoaded) SendToAll("OnLevelWasLoaded", s_SceneOrder.IndexOf(name), true);
		}
	}
}
