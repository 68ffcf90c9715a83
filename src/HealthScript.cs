/*
 * Tracks hit points and turns collision, explosion, direct and over-time damage messages into
 * health loss, then sends a death message and destroys the object after m_DieTime. Each entry
 * point checks m_Invincible, subtracts through TakeDamage and reports what it caused with
 * SendMessage, and m_IsDead lets the death message go out only once. Objects that also carry
 * ExplosionDeathScript die on a delay instead and ignore damage meanwhile.
 */
using UnityEngine;

public class HealthScript : MonoBehaviour {
	float m_Health;
	public float m_HealthMax = 100.0f;
	
	public float m_StartingDamage = 0.0f;
	
	public float m_DieTime = 2.5f;
	
	private bool m_IsDead = false;
	private bool m_Invincible = false;
	
	float m_DelayExplodingDeathDamage = 0.0f;
	
	public bool m_OnlyExplosionDamage = false;
	
	public string[] m_CollisionDamageTagFilter;
	
	// Use this for initialization
	void Start () {
		m_Health = m_HealthMax;
		
		if(m_StartingDamage > 0.0f)
		{
			// Starting damage goes through the normal damage path, so it can kill the object
			// during Start.
			OnTakeDamage(m_StartingDamage);
		}
	}
	
	public float GetHealth()
	{
		return m_Health;
	}
	
	public bool IsDead()
	{
		return m_IsDead == true;
	}
	
	void TakeDamage(float damage)
	{
		if(m_Invincible) return;
		
		// The cast truncates, so 7.9 damage removes 7.
		m_Health-=(int)damage;
	}
	
	void OnTakeDamageCollision(Collision collisionInfo)
	{
		if(m_Invincible) return;
		
		float damage = collisionInfo.relativeVelocity.magnitude;
		
		LaunchableScript launcher = collisionInfo.transform.GetComponent<LaunchableScript>();
		// Launched objects scale damage by their multiplier and combo, and a hit in the breakable
		// weak zone deals full max health.
		if(launcher)
		{
			damage *= launcher.m_DamageMult;
			damage *= launcher.GetScoreCombo();
			BreakableScript break_component = GetComponent<BreakableScript>();
			if(break_component && break_component.InWeakZone (collisionInfo.contacts[0].point))
			{
				damage = m_HealthMax;
			}
		}
		else if(transform.tag == "Building" &&
				(collisionInfo.transform.tag == "Building" ||
				collisionInfo.transform.tag == "BuildingExtra" ||
				collisionInfo.transform.tag == "Breakable" ||
				collisionInfo.transform.tag == "Ground"))
		{
			// Structure hits double the impact speed, with a floor of 10, e.g. a speed of 7 gives
			// 14.
			damage = Mathf.Max (10.0f, damage*2.0f);
		}
		
		TakeDamage(damage);
		
		if(m_Health <= 0 && !m_IsDead)
		{
			m_IsDead = true;
			gameObject.SendMessage("OnDiedCollision", collisionInfo, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject, m_DieTime);
		}
	}
	
	void DelayExplodingDeath()
	{
		// Health is set to zero whatever damage was stored, and m_Invincible stays set until the
		// object is destroyed.
		m_Health = 0;
		
		gameObject.SendMessage("OnExplosionDamageCaused", m_DelayExplodingDeathDamage, SendMessageOptions.DontRequireReceiver);
					
		if(!m_IsDead)
		{
			m_IsDead = true;
			gameObject.SendMessage("OnDied", m_DelayExplodingDeathDamage, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject, m_DieTime);
		}
	}
	
	void OnTakeDamageExplosion(float damage)
	{
		if(m_Invincible) return;
				
		ExplosionDeathScript explode_death = transform.GetComponent<ExplosionDeathScript>();
		if(explode_death)
		{
			// While invincible, later hits are ignored during the 0.75 second wait before the
			// delayed death.
			m_Invincible = true;
			m_DelayExplodingDeathDamage = damage;
			Invoke ("DelayExplodingDeath", 0.75f);
		}
		else
		{
			TakeDamage(damage);
			
			gameObject.SendMessage("OnExplosionDamageCaused", damage, SendMessageOptions.DontRequireReceiver);
			
			if(m_Health <= 0 && !m_IsDead)
			{
				m_IsDead = true;
				gameObject.SendMessage("OnDied", damage, SendMessageOptions.DontRequireReceiver);
				Destroy(gameObject, m_DieTime);
			}
		}
	}
	
	void OnTakeDamage(float damage)
	{
		if(m_Invincible) return;
		TakeDamage(damage);
				
		gameObject.SendMessage("OnDamageCaused", damage, SendMessageOptions.DontRequireReceiver);
		
		if(m_Health <= 0 && !m_IsDead)
		{
			m_IsDead = true;
			gameObject.SendMessage("OnDied", damage, SendMessageOptions.DontRequireReceiver);
			Destroy(gameObject, m_DieTime);
		}
	}
	
	void OnTakeDamageOverTime(float damage)
	{
		if(m_Invincible) return;
				
		// A tick that would leave 10 or less deals only 1, e.g. 15 health and 8 damage deals 1.
		if(m_Health-damage <= 10.0f)
			damage = 1.0f;
		
		OnTakeDamage (damage);
		gameObject.SendMessage("OnDamageOverTimeCaused", damage, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		if(m_Invincible) return;
		
		float damage = collisionInfo.relativeVelocity.magnitude;
		
		if(m_OnlyExplosionDamage)
			return;
		
		// Hits from filtered tags or from Yum-tagged objects, and hits slower than 5, cause no
		// damage.
		foreach(string dmgTag in m_CollisionDamageTagFilter)
		{
			if(collisionInfo.transform.tag == dmgTag)
				return;
		}
		
		if(damage < 5.0f || collisionInfo.transform.tag == "Yum")
			return;
		
		Messenger<GameObject>.Broadcast("impactsound", gameObject);
		
		OnTakeDamageCollision(collisionInfo);
		
		gameObject.SendMessage("OnCollisionDamageCaused", collisionInfo, SendMessageOptions.DontRequireReceiver);
		
		// The other object is told that it caused damage and, if health ended at or below zero,
		// that it killed this one.
		collisionInfo.transform.gameObject.SendMessage("OnCollisionDamageCauser", collisionInfo, SendMessageOptions.DontRequireReceiver);
				
		if(m_Health <= 0)
		{
			collisionInfo.transform.gameObject.SendMessage ("OnCollisionDamageKilled", collisionInfo, SendMessageOptions.DontRequireReceiver);
		}
	}
}
