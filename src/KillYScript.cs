/*
 * After a 2 second delay, checks every half second and destroys its object once it falls below y
 * -70.
 */
using UnityEngine;

public class KillYScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
		InvokeRepeating("TestYPos", 2.0f, 0.5f);
	}
	
	void TestYPos()
	{
		if(transform.position.y < -70.0f)
		{
			CancelInvoke("TestYPos");
			Destroy(gameObject);
		}
	}
}
