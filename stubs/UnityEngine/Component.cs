// Stand-in for Unity 4's UnityEngine.Component (the engine can't be had here): the owner object, its
// lookups and messages, and the shortcut properties.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public Rigidbody rigidbody { get { return m_GameObject.rigidbody; } }
		public Collider collider { get { return m_GameObject.collider; } }
		public Renderer renderer { get { return m_GameObject.renderer; } }
		public AudioSource audio { get { return m_GameObject.audio; } }
		public GUIText guiText { get { return m_GameObject.guiText; } }
		public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
		public ParticleEmitter particleEmitter { get { return m_GameObject.particleEmitter; } }
		public ConstantForce constantForce { get { return m_GameObject.constantForce; } }
		public HingeJoint hingeJoint { get { return m_GameObject.hingeJoint; } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(System.Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }

		// The object, then its children.
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Engine.Send(m_GameObject, methodName, null, false, options);
			foreach (Transform child in transform) child.BroadcastMessage(methodName, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			// The options argument is ignored: every object up the chain gets DontRequireReceiver,
			// so a message nobody handles passes silently in this stub, unlike Unity, which logs
			// an error for RequireReceiver.
			for (Transform t = transform; t; t = t.parent)
				Engine.Send(t.gameObject, methodName, value, true, SendMessageOptions.DontRequireReceiver);
		}

		// Called on the copy after Instantiate has copied the fields.
		internal virtual void OnCloned() { }
	}
}
