/*
 * Turns its object's death into an area blast, reacting to the OnDied and OnDiedCollision messages
 * that HealthScript sends. Explode plays a sound and a camera shake through Messenger, then pushes
 * and damages each building, enemy or breakable in range with OnTakeDamageExplosion, so one
 * exploding object can set off another.
 */
using UnityEngine;

public class ExplosionDeathScript : MonoBehaviour {
	public float m_ExplosionForce = 1000.0f;
	
	public float m_ExplosionRadius = 5.0f;
	
	public float m_ExplosionDamage = 50.0f;
	
	public float m_CamShakeMag = 5.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void Explode()
	{
		Messenger<GameObject>.Broadcast("fireballimpactsound", gameObject);
		Messenger<Vector3>.Broadcast("camshake", Random.onUnitSphere*m_CamShakeMag);
		
		Collider[] hits = Physics.OverlapSphere(transform.position, m_ExplosionRadius);
		foreach(Collider hit in hits)
		{
			if(hit.transform == transform)
				continue;
			
			if(hit.transform.tag != "Building" &&
				hit.transform.tag != "Enemy" &&
				hit.transform.tag != "Breakable")
				continue;
			
			HealthScript health = hit.transform.GetComponent<HealthScript>();
			if(health && health.GetHealth() <= 0.0f)
				continue;
			
			float dmg = m_ExplosionDamage;
			// Enemies take damage equal to their current health, which brings them to zero, e.g.
			// 30 health takes 30 damage.
			if(health && hit.transform.tag == "Enemy")
				dmg = health.GetHealth();
						
			if(hit.rigidbody && !hit.isTrigger)
			{
				hit.rigidbody.isKinematic=false;
				hit.rigidbody.WakeUp();
				// The direction is normalized, so the push has the same strength anywhere inside
				// the radius.
				Vector3 explosion_direct = hit.transform.position - transform.position;
				explosion_direct.Normalize();
				hit.rigidbody.AddForce(explosion_direct*m_ExplosionForce);
			}
			
			hit.gameObject.SendMessage("OnTakeDamageExplosion", dmg, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void OnDiedCollision(Collision collisionInfo)
	{
		Explode();
	}
	
	void OnDied(float damage)
	{
		Explode();
	}
}
