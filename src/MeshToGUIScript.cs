/*
 * Every GUI pass, places each child GUITexture at this object's screen position in 0–1 viewport
 * units and hides each child's renderer.
 */
using UnityEngine;

public class MeshToGUIScript : MonoBehaviour {

	void Start () {
		
		
	}
	
	void OnGUI()
	{
		foreach(Transform child in transform)
		{
			if (child.guiTexture)
			{
				Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);
				child.guiTexture.transform.position = new Vector2(screenPos.x / Screen.width, screenPos.y / Screen.height);
			}
	
			if (child.renderer)
			{
				child.renderer.enabled = false;
			}
		}
	}
	
	void Update () {
	}
}
