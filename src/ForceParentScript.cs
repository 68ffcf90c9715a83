using UnityEngine;

/// <summary>
/// Has no fields or behaviour beyond an empty Start.
/// </summary>
public class ForceParentScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
}
