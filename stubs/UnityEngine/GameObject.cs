// Stand-in for Unity 4's UnityEngine.GameObject (the engine can't be had here): components, tag, layer,
// active state, messages and the Find functions over the active objects of the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a game object's components in attach order with its Transform first, and registers
	/// every new object with Engine, whose object list feeds the Find functions, messages and
	/// activation callbacks.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true, m_IsPrefab, m_DontDestroy;
		readonly Transform m_Transform;
		string m_Tag = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any tag is accepted here, whereas Unity logs an error for a tag that is not defined in
		/// its tag manager.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool activeInHierarchy { get { return m_ActiveSelf && (!m_Transform.parent || m_Transform.parent.gameObject.activeInHierarchy); } }

		// In the scene: not destroyed and not part of a prefab kept by the host.
		internal bool inScene
		{
			get
			{
				Transform root = m_Transform;
				while (root.parent) root = root.parent;
				return !m_Destroyed && !root.gameObject.m_IsPrefab;
			}
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ConstantForce constantForce { get { return GetComponent<ConstantForce>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			if (!value) Engine.SendActive(this, false);
			m_ActiveSelf = value;
			if (value) Engine.SendActive(this, true);
			if (value) Engine.AwakeIfRunning(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(className);
				if (type != null && typeof(Component).IsAssignableFrom(type)) return AddComponent(type);
			}
			return null;
		}

		public Component AddComponent(Type componentType)
		{
			Component component = Attach(componentType);
			if (component is MonoBehaviour) Engine.InitSerializedFields(component);
			Engine.AwakeIfRunning(this);
			return component;
		}

		internal Component Attach(Type componentType)
		{
			Component component = (Component)Activator.CreateInstance(componentType, true);
			component.m_GameObject = this;
			m_Components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(m_Transform, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found) where T : Component
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.m_Components)
				if (c is T && !c.m_Destroyed) found.Add((T)c);
			foreach (Transform child in t.m_Children) Collect(child, found);
		}

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, true, options); }

		/// <summary>
		/// Matches the whole name only, while Unity's Find also takes a slash-separated path
		/// through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.SceneObjects().Find(go => go.name == name); }
		public static GameObject FindWithTag(string tag) { return Engine.SceneObjects().Find(go => go.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.SceneObjects().FindAll(go => go.tag == tag).ToArray(); }
	}
}
