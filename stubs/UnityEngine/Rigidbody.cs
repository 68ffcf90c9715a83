// Stand-in for Unity 4's UnityEngine.Rigidbody (the engine can't be had here): velocity, forces and
// gravity applied each fixed step to a non-kinematic body; no collisions.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		Vector3 m_Force, m_Torque, m_VelocityChange;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force) m_Force += force;
			else if (mode == ForceMode.Acceleration) m_Force += force * mass;
			else m_VelocityChange += mode == ForceMode.Impulse ? force / mass : force;
		}

		public void AddTorque(Vector3 torque) { m_Torque += torque; }

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			m_Force += force;
			m_Torque += Vector3.Cross(position - transform.position, force);
		}

		/// <summary>
		/// Moves the transform at once; Unity's MovePosition moves the body during the next physics
		/// step instead.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void WakeUp() { }

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				ConstantForce constant = constantForce;
				if (constant && constant.enabled) m_Force += constant.force;
				velocity += m_Force / mass * dt + m_VelocityChange;
				// Torque is divided by mass here, while Unity divides by the body's inertia
				// tensor.
				angularVelocity += m_Torque / mass * dt;
				if (useGravity) velocity += Physics.gravity * dt;
				transform.position += velocity * dt;
				if (angularVelocity.sqrMagnitude > 0f)
					transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			m_Force = m_Torque = m_VelocityChange = Vector3.zero;
		}
	}
}
