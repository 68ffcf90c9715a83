// Stand-in for Unity 4's UnityEngine.GUIText (the engine can't be had here): text with a material of its
// own; nothing is drawn.
namespace UnityEngine
{
	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Font font;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Vector2 pixelOffset;
		Material m_Material;

		public Material material
		{
			get { return m_Material ?? (m_Material = new Material("Font Material")); }
			set { m_Material = value; }
		}

		internal override void OnCloned() { if (m_Material != null) m_Material = new Material(m_Material); }
	}
}
