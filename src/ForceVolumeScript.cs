/*
 * Pushes rigidbodies that stay inside its trigger along its local right axis, but only those
 * already moving roughly that way.
 */
using UnityEngine;

public class ForceVolumeScript : MonoBehaviour {
	public GameObject m_ForceEngineRef = null;
	
	public float m_DotTolerance = 0.2f;
	public float m_Force = 150.0f;
	
	ParticleEmitter m_Emitter;
	float m_DefaultEmission;
	// Use this for initialization
	void Start () {
		m_Emitter = transform.GetComponentInChildren<ParticleEmitter>();
		if(m_Emitter)
			m_DefaultEmission = m_Emitter.maxEmission;
	}
	
	void OnTriggerStay(Collider other)
	{
		if(!other.rigidbody)
			return;
		
		float acc_force = m_Force;
		if(m_ForceEngineRef && m_ForceEngineRef.rigidbody)
		{
			// With an engine reference, the force scales with the engine's spin, e.g. 150 at 0.5
			// rad/s gives 75, and particle emission is capped at that value.
			acc_force = m_Force*m_ForceEngineRef.rigidbody.angularVelocity.magnitude;
			if(m_Emitter)
			{
				m_Emitter.minEmission = m_Emitter.maxEmission = Mathf.Min (m_DefaultEmission, acc_force);
			}
		}
		
		Vector3 vel = other.rigidbody.velocity;
		vel.Normalize();
		// A tolerance of 0.2 accepts motion up to about 78 degrees off the right axis, and a
		// stopped body normalizes to zero and gets no push.
		if(Vector3.Dot (vel, transform.right) >= m_DotTolerance)
		{
			if(other.rigidbody && !other.rigidbody.isKinematic)
				other.rigidbody.AddForce(transform.right*acc_force);
		}
	}
}
