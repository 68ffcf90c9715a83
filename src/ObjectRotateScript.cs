using UnityEngine;

public class ObjectRotateScript : MonoBehaviour {

	public Vector3 m_RotateRate;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Called per physics step, and Time.deltaTime there is the fixed step, so m_RotateRate is
		// in degrees per second.
		transform.Rotate(m_RotateRate * Time.deltaTime);
	}
}
