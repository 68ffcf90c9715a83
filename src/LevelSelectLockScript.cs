using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class LevelSelectLockScript : MonoBehaviour {
	// Use this for initialization
	void Start ()
	{
	
	}
}
