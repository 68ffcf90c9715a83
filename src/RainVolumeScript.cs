/*
 * Destroys each non-kinematic Launchable as long as it stays inside this trigger.
 */
using UnityEngine;

public class RainVolumeScript : MonoBehaviour {

	void Start () {
	
	}
	
	void OnTriggerStay(Collider other)
	{
		if (other.transform.tag == "Launchable" && !other.rigidbody.isKinematic)
		{
			Destroy(other.gameObject);
		}
	}
}
