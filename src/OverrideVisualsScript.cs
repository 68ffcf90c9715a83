/*
 * On start, asks the object tagged LoadManager to update stage visuals for this object and each
 * direct child; nothing happens without that object.
 */
using UnityEngine;

public class OverrideVisualsScript : MonoBehaviour {

	void Start () {
	
		GameObject loadManagerObject = GameObject.FindWithTag("LoadManager");
		
		if (loadManagerObject)
		{
			LoadManagerScript loadManager = loadManagerObject.GetComponent<LoadManagerScript>();
			
			loadManager.UpdateStageVisuals(gameObject);
			
			foreach (Transform child in transform)
			{
				loadManager.UpdateStageVisuals(child.gameObject);
			}
		}
	}
}
