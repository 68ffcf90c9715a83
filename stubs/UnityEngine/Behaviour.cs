// Stand-in for Unity 4's UnityEngine.Behaviour (the engine can't be had here): enabled, with OnEnable
// and OnDisable sent when a script is switched on or off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_Awoken && !m_Destroyed && gameObject.activeInHierarchy)
					Engine.Call((MonoBehaviour)this, value ? "OnEnable" : "OnDisable", null, false);
			}
		}
	}
}
