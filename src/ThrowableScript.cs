/*
 * A rigidbody that input can drag and throw. UpdateThrowableDrag records a target point that
 * FixedUpdate pulls the body toward with gravity off. Throw and EndThrowableDrag queue a velocity
 * change that the next FixedUpdate applies once, with gravity on. While thrown and faster than
 * 2.5, the body spins about z against its horizontal direction, and contact after m_MinThrowTime
 * ends the thrown state.
 */
using UnityEngine;

public class ThrowableScript : MonoBehaviour {
	
	/// <summary>
	/// Protected so derived classes can see whether the throw spin is active.
	/// </summary>
	protected bool m_BeingThrown;
	
	// physical values
	private bool m_WasThrown;
	private Vector3 m_ThrowVel;
	
	// dragging, controlled by input
	private bool m_IsDragging;
	private Vector3 m_DragPoint;
	/// <summary>
	/// Time a collision began during a drag; 0 means none is pending.
	/// </summary>
	private float m_DragCollStartTime;
	
	public float m_DragSpeed = 2f;
	public float m_MinThrowTime = 1f;
	public float m_ThrowVelScale = 1f;
	public float m_MaxThrowVel = 25f;
	
	public float m_DrawZOffset = 0f;
	
	private float m_StartThrowTime;
	private bool m_HadCollision;
	
	protected virtual void Start () {
		
	}
	
	public bool UpdateThrowableDrag(Vector3 dragPoint)
	{
		// A contact lasting past 0.01 seconds makes this return false once and clears the timer;
		// OnCollisionExit clears it sooner.
		if (m_DragCollStartTime > 0f)
		{
			if (Time.time - m_DragCollStartTime > 0.01f)
			{
				m_DragCollStartTime = 0f;
				return false;
			}
		}
		
		m_IsDragging = true;
		m_BeingThrown = false;
		
		if (!rigidbody.isKinematic)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		
		// Keeps the current z, so dragging stays in the XY plane.
		m_DragPoint = new Vector3(dragPoint.x, dragPoint.y, transform.position.z);
		
		return true;
	}
	
	public void EndThrowableDrag()
	{
		// Releases with no added velocity, so the next step only turns gravity back on.
		m_ThrowVel = Vector3.zero;
		m_IsDragging = false;
		m_WasThrown = true;
		m_StartThrowTime = Time.time;
	}
	
	public void Throw(Vector3 throwOrigin, Vector3 toThrow)
	{
		// For example, origin (0,0,0), target (30,40,0) and scale 1 give speed 50, which is capped
		// to (15,20,0) at the default limit of 25.
		m_ThrowVel = (toThrow - throwOrigin) * m_ThrowVelScale;
		
		if (m_ThrowVel.magnitude > m_MaxThrowVel)
		{
			m_ThrowVel.Normalize();
			m_ThrowVel *= m_MaxThrowVel;
		}
		
		m_IsDragging = false;
		m_WasThrown = true;
		m_StartThrowTime = Time.time;
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		if (m_IsDragging && m_DragCollStartTime <= 0f)
		{
			m_DragCollStartTime = Time.time;
		}
	}
	
	void OnCollisionStay(Collision collisionInfo)
	{
		// Contacts before m_MinThrowTime keep the spin going.
		if (Time.time - m_StartThrowTime > m_MinThrowTime)
		{
			m_BeingThrown = false;
		}
	}
	
	void OnCollisionExit(Collision collisionInfo)
	{
		m_DragCollStartTime = 0f;
	}
	
	protected virtual void FixedUpdate () {
		
		if (m_IsDragging)
		{
			rigidbody.isKinematic = false;
			rigidbody.useGravity = false;
			
			// Each step covers a fraction m_DragSpeed times deltaTime of the remaining gap, which
			// is 4% at speed 2 and a 0.02 s step.
			rigidbody.MovePosition(transform.position + (m_DragPoint - transform.position) * (m_DragSpeed * Time.deltaTime));
		
			Messenger<GameObject>.Broadcast("camtrack", gameObject);
		}
		
		if (m_WasThrown)
		{
			rigidbody.isKinematic = false;
			rigidbody.useGravity = true;
			rigidbody.AddForce(m_ThrowVel, ForceMode.VelocityChange);
			// Cleared so the impulse is applied only once per throw.
			m_WasThrown = false;
			
			m_BeingThrown = true;
		}
		
		if (m_BeingThrown)
		{	
			if (rigidbody.velocity.magnitude > 2.5f)
			{
				float torque = rigidbody.velocity.magnitude * 10f;
				
				// Moving right gives negative z torque; the size is ten times the speed.
				if (Vector3.Dot(rigidbody.velocity, Vector3.right) > 0f)
				{
					torque *= -1f;
				}
				
				rigidbody.AddTorque(new Vector3(0f, 0f, torque));
			}
		}
	}
}
