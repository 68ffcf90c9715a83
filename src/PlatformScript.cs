using UnityEngine;

public class PlatformScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Left empty so that burn damage messages sent to platforms have a receiver and have no
	/// effect.
	/// </summary>
	void TakeBurnDamage(float damage)
	{
	}
}
