// Stand-in for Unity 4's UnityEngine.Renderer (the engine can't be had here): enabled and materials,
// which become the renderer's own instances when read, as in Unity. Nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] m_Materials = new Material[] { new Material("Default-Diffuse") };
		bool m_Instanced;
		[NonSerialized] internal bool m_Visible;

		public Material material
		{
			get { return materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new Material[] { value }; m_Instanced = false; }
		}

		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					m_Materials = Array.ConvertAll(m_Materials, m => m ? new Material(m) { name = m.name + " (Instance)" } : m);
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
		}

		internal override void OnCloned() { m_Instanced = false; }
	}
}
