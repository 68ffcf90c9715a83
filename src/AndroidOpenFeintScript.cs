using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class AndroidOpenFeintScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
}
