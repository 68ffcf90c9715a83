/*
 * Each physics step, eases this object's rotation a fixed fraction toward m_MatchObject's
 * rotation.
 */
using UnityEngine;

public class MatchRotationScript : MonoBehaviour {

	public GameObject m_MatchObject = null;
	public float m_RotateRate = 2.5f;
	
	void Start () {
	
	}
	
	void FixedUpdate () {
	
		if (m_MatchObject)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, m_MatchObject.transform.rotation, m_RotateRate * Time.deltaTime);
		}
		
	}
}
