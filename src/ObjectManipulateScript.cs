/*
 * Moves and rotates an object at constant per-second rates, optionally held still until triggered.
 * With m_MoveOnHit, a collision from a "Launchable" starts motion, which stops after m_MoveTime;
 * with m_MoveOnRef, motion follows the referenced object's IsMoving every frame. When a
 * ConstantForce is present, it is switched on and off in place of the manual rotate and translate.
 */
using UnityEngine;

public class ObjectManipulateScript : MonoBehaviour {
	
	public bool m_MoveOnHit = false;
	public GameObject m_MoveOnRef = null;
	public float m_MoveTime = 0f;
	private float m_MoveTimer = 0f;
	
	public Vector3 m_MoveRate = Vector3.zero;
	private Vector3 m_CurrentMove;
	
	public Vector3 m_RotateRate = Vector3.zero;
	private Vector3 m_CurrentRotate;
	
	/// <summary>
	/// True by default, so objects with neither trigger move from the start.
	/// </summary>
	private bool m_Moving = true;

	// Use this for initialization
	void Start () {
		
		if (m_MoveOnHit || m_MoveOnRef != null)
		{
			m_Moving = false;
			
			if (constantForce)
			{
				constantForce.enabled = false;
			}
		}
	}
	
	public bool IsMoving()
	{
		return m_Moving;
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		if (m_MoveOnHit && !m_Moving && collisionInfo.transform.tag == "Launchable")
		{
			m_MoveTimer = m_MoveTime;
			
			if (constantForce)
			{
				constantForce.enabled = true;
			}
			
			m_Moving = true;
		}
	}
	
	void FixedUpdate () {
	
		// Manual motion applies only without a ConstantForce, and only to objects with no
		// rigidbody or a kinematic one.
		if (m_Moving && !constantForce)
		{
			m_CurrentRotate += m_RotateRate * Time.deltaTime;
			m_CurrentMove += m_MoveRate * Time.deltaTime;
			
			if (!rigidbody || rigidbody.isKinematic)
			{
				transform.Rotate(m_RotateRate * Time.deltaTime);
			}
			
			if (!rigidbody || rigidbody.isKinematic)
			{
				transform.Translate(m_MoveRate * Time.deltaTime);
			}
		}	
	}
	
	void Update () {
		
		// With m_MoveTime 0, the timer is never positive, so a hit-triggered object keeps moving.
		if (m_MoveTimer > 0f)
		{
			m_MoveTimer -= Time.deltaTime;
			
			if (m_MoveTimer <= 0f)
			{
				if (constantForce)
				{
					constantForce.enabled = false;
				}
				
				m_Moving = false;
			}
		}
		
		// Runs after the timer check and overrides it each frame; the referenced object must carry
		// an ObjectManipulateScript.
		if (m_MoveOnRef)
		{
			if (m_MoveOnRef.GetComponent<ObjectManipulateScript>().IsMoving())
			{
				m_MoveTimer = m_MoveTime;
			
				if (constantForce)
				{
					constantForce.enabled = true;
				}
				
				m_Moving = true;
			}
			else
			{
				m_MoveTimer = 0f;
				
				if (constantForce)
				{
					constantForce.enabled = false;
				}
				
				m_Moving = false;
			}
		}
	}
}
