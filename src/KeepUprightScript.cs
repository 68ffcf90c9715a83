/*
 * Keeps its rigidbody upright by applying a turning force each physics step.
 */
using UnityEngine;

public class KeepUprightScript : MonoBehaviour {
	public float m_UprightForce;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		Vector3 push = Vector3.up*m_UprightForce;
		// Opposite forces above and below the pivot give a torque with no net push.
		rigidbody.AddForceAtPosition(push, transform.TransformPoint(Vector3.up));
		rigidbody.AddForceAtPosition(-push, transform.TransformPoint(-Vector3.up));
	}
}
