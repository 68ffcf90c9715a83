/*
 * On start, sets this renderer's materials from each entry whose prefix appears anywhere in the
 * loaded level name; a later matching entry overrides an earlier one.
 */
using UnityEngine;

public class MeshMatSwapScript : MonoBehaviour {
	
	[System.Serializable]
	public class SwapInfo
	{
		public string m_LevelNamePrefix;
		public Material[] m_SwapMatList;
	}
	
	public SwapInfo[] m_SwapList;
	
	void Start () {
	
		foreach(SwapInfo swap in m_SwapList)
		{
			if (Application.loadedLevelName.IndexOf(swap.m_LevelNamePrefix) != -1 && renderer)
			{
				renderer.materials = swap.m_SwapMatList;
			}
		}
	}
}
