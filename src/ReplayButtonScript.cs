using UnityEngine;

/// <summary>
/// Holds no logic.
/// </summary>
public class ReplayButtonScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
}
