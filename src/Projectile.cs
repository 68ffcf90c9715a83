/*
 * Moves a rigidbody toward the target given to Fire, optionally homing in and turning to face its
 * motion. On collision, or after m_ExplosionTime, it spawns impact prefabs and destroys itself.
 * Effects spawned by Fire are parented to it, and on disable they are detached, their emitters are
 * stopped and they are removed two seconds later.
 */
using UnityEngine;
using System.Linq;

public class Projectile : MonoBehaviour {
	private GameObject m_Target = null;
	
	public float m_DesiredVelocity = 5.0f;
	public bool m_RotationFollowsVelocity = true;
	
	public bool m_Homing = false;
	public float m_HomingRate = 1.0f;
	
	public float m_Damage = 5.0f;
	public float m_SplashDamageRadius = 0.0f;
	
	public float m_ExplosionTime=0.0f;
	
	public Transform[] m_InitSpawnList;
	public Transform[] m_ImpactSpawnList;

	// Use this for initialization
	void Start () {
		if(m_ExplosionTime > 0.0f)
		{
			Invoke ("TimedExplode", m_ExplosionTime);
		}
	}
	
	void OnDisable()
	{
		// The children are copied to an array first because clearing each parent changes the list
		// being enumerated.
		foreach(Transform child_obj in transform.Cast<Transform>().ToArray())
		{
			child_obj.parent = null;
			if(child_obj.particleEmitter)
			{
				child_obj.particleEmitter.minEmission = 0;
				child_obj.particleEmitter.maxEmission = 0;
				
				foreach(Transform child_child_obj in child_obj)
				{
					if(child_child_obj.particleEmitter)
					{
						child_child_obj.particleEmitter.minEmission = 0;
						child_child_obj.particleEmitter.maxEmission = 0;
					}
				}
			}
			
			Destroy (child_obj.gameObject, 2.0f);
		}
	}
	
	public void Fire(GameObject target)
	{
		m_Target = target;
		if(rigidbody)
		{
			// The initial velocity points straight at the target at m_DesiredVelocity.
			Vector3 dir_to_target = (m_Target.transform.position-transform.position);
			dir_to_target.Normalize();
			rigidbody.velocity = dir_to_target*m_DesiredVelocity;
		}
		
		if(m_InitSpawnList.Length > 0)
		{
			foreach(Transform spawnTP in m_InitSpawnList)
			{
				Transform spawnInst = (Transform) Instantiate (spawnTP, transform.position, transform.rotation);
				spawnInst.parent = transform;
			}
		}
	}
	
	void TimedExplode()
	{
		// A timed blast has no contact, so world forward is used as the normal for the spawned
		// effects.
		Explode (Vector3.forward);
	}
	
	void Explode(Vector3 impactNormal)
	{
		if(m_ImpactSpawnList.Length > 0)
		{
			foreach(Transform spawnTP in m_ImpactSpawnList)
			{
				Quaternion normalRotation = Quaternion.LookRotation(impactNormal);
        		Instantiate(spawnTP, transform.position, normalRotation);
			}
		}
		Destroy(gameObject);
	}
	
	void OnCollisionEnter(Collision collisionInfo)
	{
		Explode(collisionInfo.contacts[0].normal);
	}
	
	void FixedUpdate()
	{
		if(m_Homing && m_Target)
		{
			Vector3 dir_to_target = (m_Target.transform.position-transform.position);
			dir_to_target.Normalize();
			// Each step, homing blends the velocity toward the target by m_HomingRate times the
			// step time, e.g. a rate of 1 with 0.02 s steps moves it 2% of the way.
			rigidbody.velocity = Vector3.Lerp (rigidbody.velocity, dir_to_target*m_DesiredVelocity, m_HomingRate*Time.deltaTime);
		}
		
		if(m_RotationFollowsVelocity && rigidbody)
		{
			// Facing updates only above speed 1, so a nearly stopped projectile keeps its last
			// direction.
			if(rigidbody.velocity.magnitude > 1.0f)
				transform.forward = rigidbody.velocity;
		}
	}
}
