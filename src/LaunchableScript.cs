/*
 * A projectile that the player drags away from a launcher with the mouse and then releases. Start
 * makes it a trigger, spawns a pull marker and subscribes to round-end and level-load messages.
 * PrepareForLaunch makes it kinematic and binds the launcher, UpdateLaunchParameters eases it
 * toward the mouse within a radius of the launcher, and Launch turns physics on with a velocity
 * scaled from the pull offset. Collisions count fast hits on buildings and enemies, spawn impact
 * effects and can destroy it, as can slow vertical motion in Update; OnDisable fades child
 * emitters and fires a last impact unless PreInit was called.
 */
using UnityEngine;

public class LaunchableScript : MonoBehaviour {
	
	public enum LAUNCHABLE_TYPE
	{
		ELT_Fireball,
		ELT_TNT,
		ELT_Sniper,
		ELT_Bomb,
		NIL,
	}
	
	public LAUNCHABLE_TYPE m_LaunchableType = LAUNCHABLE_TYPE.ELT_Fireball;
	
	/// <summary>
	/// Set by PrepareForLaunch and cleared by ReleaseLauncher; UpdateLaunchParameters and Launch
	/// dereference it, so PrepareForLaunch must come first.
	/// </summary>
	private LauncherScript m_Launcher;
	
	/// <summary>
	/// Counts collisions faster than 5 units with Building or Enemy tags; GetScoreCombo reports it
	/// as at least 1.
	/// </summary>
	private int m_ScoreCombo = 0;
	
	// Pull Setup
	public float m_PullSpeed = 2.5f;
	public float m_MaxPullDistance = 20.0f;

	public Transform m_PullPrefab;
	/// <summary>
	/// Marker spawned in Start; the tag sweeps spare it, and Interrupt destroys it.
	/// </summary>
	private Transform m_PullPrefabRef;
	
	// Launch Setup
	public float m_LaunchThrust = 5.0f;
	public Transform m_LaunchedPrefab;
	
	/// <summary>
	/// Decremented on each Ground collision; destruction is only considered once it drops below
	/// zero, so 1 allows one ground bounce.
	/// </summary>
	public int m_NumBounces = 1;
	public float m_DestroyAfterHitTime = 5.0f;
	public bool m_FullSpeedBounce = false;
	
	// life span
	public float m_LifeSpan = 0;
	
	// death if velocity is too low
	public float m_DeathTime = 2.0f;
	/// <summary>
	/// Reloaded with m_DeathTime in any frame where the body is kinematic or moving vertically at 1
	/// or more, otherwise counted down.
	/// </summary>
	private float m_DeathTimer;
	
	public Transform m_CollisionStickPrefab;
	public Transform[] m_CollisionPrefabList;	
	public Transform m_CollisionBuildingPrefab;
	
	private float m_CreationTime = 0;
	
	public bool m_ExplodeOnImpact = true;
	public float m_DamageMult = 1.0f;
	private ExplosionDeathScript m_Explosion;
	/// <summary>
	/// Speed from the last Update, so a full-speed bounce can restore the speed held before the
	/// contact.
	/// </summary>
	private float m_LastVelMag = 0.0f;
	
	public bool m_DetontateOnInput;
	
	// Use this for initialization
	void Start () 
	{
		// must be trigger for propelling
		m_ScoreCombo = 0;
		// Launch clears this again, so while held the projectile only raises trigger events.
		collider.isTrigger = true;
		
		// Instantiate pull prefab
		if(m_PullPrefab)
		{
			// The pull marker stands in visually while the projectile itself is hidden.
			renderer.enabled = false;
			m_PullPrefabRef = (Transform)Instantiate(m_PullPrefab, transform.position, transform.rotation);
		}
		
		m_Explosion = GetComponent<ExplosionDeathScript>();
		
		// OnDisable removes these same two listeners; keep the pairs in step.
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
		Messenger<string>.AddListener("loadlevel", OnLoadLevel);
	}
	
	void OnDisable()
	{
		// turn off particle child emitters
		foreach(Transform groupChild in transform)
		{
			// Only children that own an emitter have their own children silenced.
			if(groupChild.particleEmitter)
			{
				groupChild.particleEmitter.minEmission = 0;
				groupChild.particleEmitter.maxEmission = 0;
			
				foreach(Transform child in groupChild)
				{
					if(child.particleEmitter)
					{
						child.particleEmitter.minEmission = 0;
						child.particleEmitter.maxEmission = 0;
					}
				}	
			}
			
			// Each direct child is destroyed two seconds later, giving the emission shutdown time
			// to show.
			Destroy(groupChild.gameObject, 2.0f);
		}
		
		// Needs an ExplosionDeathScript; DoImpact(true) also spawns every collision prefab.
		if(!m_PreInit && m_Explosion)
		{
			DoImpact(true);			
		}
		
		Messenger<bool>.RemoveListener("roundend", OnRoundEnd);
		Messenger<string>.RemoveListener("loadlevel", OnLoadLevel);
	}
	
	// pre init some garbage data for the shit system
	private bool m_PreInit = false;
	/// <summary>
	/// Spawns each configured prefab once here and destroys it after 0.1 s; the flag stops
	/// OnDisable from running an impact for this object.
	/// </summary>
	public void PreInit()
	{
		m_PreInit = true;
		
		Transform tempInst;
		
		if(m_PullPrefab)
		{
			tempInst = (Transform)Instantiate(m_PullPrefab, transform.position, transform.rotation);
			Destroy(tempInst.gameObject, 0.1f);
		}
		
		if(m_LaunchedPrefab)
		{			
			tempInst = (Transform)Instantiate(m_LaunchedPrefab, transform.position, transform.rotation);
			Destroy(tempInst.gameObject, 0.1f);			
		}
		
		foreach(Transform prefab in m_CollisionPrefabList)
		{
			tempInst = (Transform)Instantiate(prefab, transform.position, transform.rotation);
			Destroy(tempInst.gameObject, 0.1f);			
		}
		
		if(m_CollisionBuildingPrefab)
		{
			tempInst = (Transform)Instantiate(m_CollisionBuildingPrefab, transform.position, transform.rotation);
			Destroy(tempInst.gameObject, 0.1f);			
		}
		
		if(m_CollisionStickPrefab)
		{
			tempInst = (Transform)Instantiate(m_CollisionStickPrefab, transform.position, transform.rotation);
			Destroy(tempInst.gameObject, 0.1f);			
		}
	}

	public void PrepareForLaunch(GameObject launcher)
	{
		// Keeps physics from moving it while held; UpdateLaunchParameters positions it with
		// MovePosition.
		rigidbody.isKinematic = true;
		
		m_Launcher = launcher.GetComponent<LauncherScript>();
	}
	
	public int GetScoreCombo()
	{
		return m_ScoreCombo < 1 ? 1 : m_ScoreCombo;
	}
	
	public void UpdateLaunchParameters()
	{
		Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		Vector3 planeNormal = mouseRay.direction;
		planeNormal.Normalize();
		
		Vector3 diff = (m_Launcher.GetLaunchableOffset()) -  mouseRay.origin;
		// Projects onto the ray the vector to the launcher point, giving the ray point at the
		// launcher's depth. Ray from (0,0,-10) along +z with launcher at (2,1,0): diff (2,1,10)
		// projects to (0,0,10), giving (0,0,0).
		Vector3 projectionOnPlane = Vector3.Project(diff, planeNormal);
		
		//HACK : setting z to 0 is a hack to put the launchable on the level
		// if our launch is made to a fixed 2d axes then the z should be zero on that axes
		Vector3 screenPoint = mouseRay.origin + projectionOnPlane;
		screenPoint.z = transform.position.z;
		Vector3 screenDir = screenPoint - transform.position;
		
		// Moves a fraction m_PullSpeed*deltaTime of the gap each call: 2.5 at 0.02 s closes 5% per
		// frame, so motion eases rather than moving at a fixed speed.
		Vector3 newPos = transform.position + (screenDir * m_PullSpeed * Time.deltaTime);
		
		Vector3 launcherPos = m_Launcher.GetLaunchableOffset();
		Vector3 diffLauncherNext = newPos - launcherPos;
		
		// check distance to launcher, we don't want to pull too far
		if(diffLauncherNext.magnitude > m_MaxPullDistance)
		{
			diffLauncherNext.Normalize();
			// A target 25 units from the launcher with a limit of 20 is pulled back to 20 along
			// the same direction.
			newPos = launcherPos + (diffLauncherNext * m_MaxPullDistance);
		}
		
		if(m_PullPrefabRef)
		{
			m_PullPrefabRef.renderer.enabled = true;
			m_PullPrefabRef.position = newPos;
		}
		
		rigidbody.MovePosition(newPos);
	}
	
	private void OnRoundEnd(bool success)
	{
		// destroy pull prefabs in the scene
		if(m_PullPrefabRef)
		{
			// Removes every other object sharing the marker's tag; Interrupt then removes this
			// marker too.
			GameObject[] pullPrefabList = GameObject.FindGameObjectsWithTag(m_PullPrefabRef.tag);
			foreach(GameObject prefab in pullPrefabList)
			{
				if(prefab.transform != m_PullPrefabRef)
				{
					Destroy(prefab.gameObject);					
				}
			}
		}
		
		Interrupt();
	}
	
	private void OnLoadLevel(string levelName)
	{
		Interrupt();
	}
	
	public void Interrupt()
	{
		if(m_PullPrefabRef)
		{
			Destroy(m_PullPrefabRef.gameObject);			
		}
		
		Destroy(gameObject);
	}
	
	public void Launch()
	{
		collider.isTrigger = false;
		rigidbody.isKinematic = false;
		
		// Points from the projectile back to the launcher, so a longer pull gives a faster shot: 4
		// units left at thrust 5 gives 20 units/s to the right.
		Vector3 pullDir = m_Launcher.GetLaunchableOffset() - transform.position;
		
		Vector3 vel = pullDir * m_LaunchThrust;
		
		rigidbody.velocity = vel;
		
		// A near-zero pull would give no motion, so speed 1 along +x is used.
		if(rigidbody.velocity.magnitude < 1.0f)
		{
			rigidbody.velocity = Vector3.right;
		}

		Vector3 spawnPos = m_Launcher.GetLaunchableOffset();
		// Velocity was taken from the pulled position; the body then restarts at the launcher
		// point.
		transform.position = spawnPos;
		
		// destroy pull prefabs in the scene
		if(m_PullPrefabRef)
		{
			GameObject[] pullPrefabList = GameObject.FindGameObjectsWithTag(m_PullPrefabRef.tag);
			foreach(GameObject prefab in pullPrefabList)
			{
				if(prefab.transform != m_PullPrefabRef)
				{
					Destroy(prefab.gameObject);					
				}
			}
		}
		
		if(m_LaunchedPrefab)
		{
			renderer.enabled = false;
			Transform launchInstRef = (Transform)Instantiate(m_LaunchedPrefab, transform.position, transform.rotation);
			// Parented so the launched visual follows the moving body.
			launchInstRef.parent = transform;
		}
		
		if(m_LifeSpan > 0)
		{
			// A life span of zero or less disables timed destruction.
			Destroy(gameObject, m_LifeSpan);
		}
		
		Messenger<GameObject>.Broadcast("launcher launch", gameObject);
		
		// Recoil: a gravity-free rigidbody parent of the launcher gets ten times the shot's force
		// in the opposite direction, applied at the spawn point.
		if(m_Launcher.transform.parent)
		{
			if(m_Launcher.transform.parent.rigidbody)
			{
				if(!m_Launcher.transform.parent.rigidbody.useGravity)
				{
					m_Launcher.transform.parent.rigidbody.AddForceAtPosition(-pullDir * m_LaunchThrust * 10.0f, spawnPos);
				}
			}
		}
		
		// After this the launcher reference is null, so pulling or launching again would fail.
		ReleaseLauncher();
	}
	
	private void ReleaseLauncher()
	{
		if(m_Launcher)
		{
			m_Launcher.ResetForLaunch();
			m_Launcher = null;
		}
	}
	
	private void OnCollisionDamageCauser(Collision collisionInfo)
	{
		if(rigidbody.useGravity)
		{
			// Only collisions faster than 5 with gravity on give a small 0.25 upward impulse.
			if(collisionInfo.relativeVelocity.magnitude > 5f)
			{
				rigidbody.AddForce(Vector3.up * 0.25f, ForceMode.Impulse);
			}			
		}
	}
	
	private void OnCollisionDamageKilled(Collision collisionInfo)
	{
		if(rigidbody.useGravity)
		{
			if(collisionInfo.relativeVelocity.magnitude > 5f)
			{
				Vector3 dir = collisionInfo.relativeVelocity;
				dir.Normalize();
				
				// When falling or level, an upward unit is added so the push lifts the projectile.
				if(rigidbody.velocity.y <= 0)
				{
					rigidbody.AddForce(Vector3.up + dir, ForceMode.Impulse);
				}
				else
				{
					rigidbody.AddForce(dir, ForceMode.Impulse);					
				}
			}			
		}
	}
	
	private void DoImpact(bool canExplode)
	{
		Messenger<GameObject>.Broadcast("fireballimpactsound", gameObject);
		
		// The sound is broadcast in every case; only explosion and collision prefabs depend on the
		// flag.
		if(canExplode)
		{
			// damage other items
			if(m_Explosion)
			{
				m_Explosion.Explode();
			}
			
			foreach(Transform prefab in m_CollisionPrefabList)
			{
				Instantiate(prefab, transform.position, transform.rotation);
			}					
		}
	}
	
	private void OnCollisionEnter(Collision collisionInfo) 
	{
		// Only launched, non-kinematic projectiles count hits, and only above relative speed 5.
		if(!rigidbody.isKinematic)
		{
			if(collisionInfo.relativeVelocity.magnitude > 5f)
			{
				if(collisionInfo.transform.tag == "Building" || collisionInfo.transform.tag == "Enemy")
				{
					m_ScoreCombo++;
					
					if(m_CollisionBuildingPrefab)
					{
						Instantiate(m_CollisionBuildingPrefab, transform.position, transform.rotation);
					}
				}
				
				DoImpact(m_ExplodeOnImpact);
				
				if(m_CollisionStickPrefab)
				{
					// stick when we bump into something
					Transform stickInst = (Transform)Instantiate(m_CollisionStickPrefab, transform.position, transform.rotation);
					// Parented to what was hit so it moves with it, then removed after 2.5
					// seconds.
					stickInst.parent = collisionInfo.transform;
					Destroy(stickInst.gameObject, 2.5f);
				}
			}
		}
		
		if(m_FullSpeedBounce)
		{
			bool hasHit = false;
			Vector3 newDir = Vector3.up;
			
			// reflect velocity of collision
			foreach(ContactPoint contactPoint in collisionInfo.contacts)
			{
				// The first contact always sets the direction; later ones replace it only if their
				// normal lies in the XY plane.
				if(!hasHit || Mathf.Abs(contactPoint.normal.z) <= 0.001f)
				{
					// hack to remove z
					newDir = Vector3.Reflect(rigidbody.velocity, contactPoint.normal);
					newDir.z = 0;
					hasHit = true;
				}
				
				newDir.Normalize();
				// Keeps the pre-impact speed, so bounces lose no energy.
				rigidbody.velocity = newDir * m_LastVelMag;
			}						
		}
		
		if(collisionInfo.transform.tag == "Ground")
		{
			m_NumBounces--;

			if(m_NumBounces < 0)
			{
				foreach(ContactPoint contactPoint in collisionInfo.contacts)
				{
					// A y component above 0.707 means an upward normal within about 45 degrees of
					// vertical, so side hits on ground do not destroy it.
					if(contactPoint.normal.y > 0.707f)
					{
						Destroy(gameObject);
						break;
					}
				}
			}
		}
		
		// check for breakables and destroy ourselves!
		if(collisionInfo.transform.hingeJoint != null && collisionInfo.transform.GetComponent<BreakableScript>() != null)
		{
			Destroy(gameObject);
		}
	}
	
	private void OnCollisionExit(Collision collisionInfo) 
	{
		// Each exit schedules destruction after this delay; zero or less disables it.
		if(m_DestroyAfterHitTime > 0.0f)
		{
			Destroy(gameObject, m_DestroyAfterHitTime);
		}
	}
	
	void FixedUpdate () 
	{
	
	}
	
	void Update()
	{
		m_LastVelMag = rigidbody.velocity.magnitude;
		
		// decrement death timer
		if(!rigidbody.isKinematic && Mathf.Abs(rigidbody.velocity.y) < 1.0f)
		{
			m_DeathTimer -= Time.deltaTime;
		}
		else
		{
			m_DeathTimer = m_DeathTime;
		}
		
		// kill us!
		if(m_DeathTime > 0 && m_DeathTimer < 0)
		{
			Destroy(gameObject);
		}
	}
}
