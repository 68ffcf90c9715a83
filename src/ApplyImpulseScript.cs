using UnityEngine;

public class ApplyImpulseScript : MonoBehaviour 
{
	public Vector3 m_InitialForce; //world space
	public Vector3 m_InitialTorque; //world space

	// Use this for initialization
	void Start ()
	{
		// The impulse is applied once at start; objects without a rigidbody are left untouched.
		if(rigidbody) 
		{ 
			rigidbody.AddForce(m_InitialForce);
			rigidbody.AddTorque(m_InitialTorque);
		}
	}
}
