/*
 * Turns an object into a damageable, scoring target that changes its look as its health falls and
 * reacts to damage and death events. Start spawns and quickly destroys one copy of each prefab and
 * caches the HealthScript. Update then polls health each frame and applies the damage stages in
 * m_StaticDamageList. The damage and death handlers turn impacts into score popups, "score"
 * broadcasts and per-round counters in CachedPlayerPrefs. Update sets m_UseWeakPoint and
 * InWeakZone reads it, while the static m_PointOffset is shared by every instance.
 */
using UnityEngine;

public class BreakableScript : MonoBehaviour {

	[System.Serializable]
	public class StaticDamageInfo {
		public bool m_Enabled = false;
		public bool m_OneShot = false;
		public Transform m_SpawnPrefab;
		public GameObject m_SwapMesh;
		public Material m_SwapMaterial;
		public bool m_WeakPointMaterial;
		public Vector3 m_SpawnOffset = Vector3.zero;
		public float m_LifeSpan = 0.0f;
		public float m_HealthStart;
		public float m_HealthEnd;
		public bool m_Parent = false;
		
		/// <summary>
		/// Set by Update when the stage is applied so it is not applied again; nothing shown resets
		/// it.
		/// </summary>
		[HideInInspector] public bool m_Active = false;
		[HideInInspector] public Transform m_SpawnRef = null;
	}
	
	public StaticDamageInfo[] m_StaticDamageList;
	/// <summary>
	/// Stays false, making InWeakZone always return false, until a stage that swaps material or
	/// mesh copies its m_WeakPointMaterial here.
	/// </summary>
	private bool m_UseWeakPoint = false;
	/// <summary>
	/// Local-space x/y rectangle: TopLeft gives the lower x and upper y bound. For example, TopLeft
	/// (-1,2) and BottomRight (1,0) accept the local point (0,1).
	/// </summary>
	public Vector2 m_WeakZoneTopLeft;
	public Vector2 m_WeakZoneBottomRight;
	
	/// <summary>
	/// When resting and tilted past about 45 degrees for m_ToppleDamageTime seconds,
	/// OnCollisionStay sends m_ToppleDamage as damage.
	/// </summary>
	public float m_ToppleDamageTime = 1.0f;
	public float m_ToppleDamage = 25.0f;
	private float m_ToppleDamageTimer = 0.0f;
	
	public Transform m_PointsPrefab;
	public bool m_DeathPoints = false;
	/// <summary>
	/// Static, so popups from all instances share it; it sets GUIText z from 10 to 60 and then
	/// wraps back to 0.
	/// </summary>
	private static float m_PointOffset = 0;
	
	/// <summary>
	/// Grows by ten times each damage-over-time amount.
	/// </summary>
	private float m_BurnDamageBonus = 0.0f;
	public Transform m_BurnDamagePrefab;
	public Transform m_BurnBonusPrefab;	
	private HealthScript m_Health;
	
	public bool m_DisableRigidBodyOnDied = true;
	public bool m_HideOnDied = true;
	
	// Use this for initialization
	void Start () {
		// clear the points prefab
		if(m_PointsPrefab){
			// The throwaway copy sits 1000 units below the origin for its 0.1 second life.
			Transform points = (Transform)Instantiate(m_PointsPrefab, Vector3.zero - Vector3.up*1000, Quaternion.identity);
			Destroy(points.gameObject, 0.1f);
		}
		
		if(m_StaticDamageList != null){
			for(int i=0; i<m_StaticDamageList.Length; i++){
				if(m_StaticDamageList[i].m_SpawnPrefab){
					Transform staticDamage = (Transform)Instantiate(m_StaticDamageList[i].m_SpawnPrefab, Vector3.zero - Vector3.up*1000, Quaternion.identity);
					Destroy(staticDamage.gameObject, 0.1f);
				}
			}
		}	
		
		// May be null; Update then treats health as 100.
		m_Health = GetComponent<HealthScript>();
	}
	/// <summary>
	/// Zeroes emission on child and grandchild particle emitters so no new particles appear, then
	/// destroys every direct child after 2 seconds. Grandchildren are checked only when their
	/// parent has an emitter.
	/// </summary>
	void OnDisable(){
		foreach(Transform child in transform){		
			if(child.particleEmitter){
				child.particleEmitter.minEmission = 0;
				child.particleEmitter.maxEmission = 0;
				
				foreach(Transform subchild in child){		
					if(subchild.particleEmitter){
						subchild.particleEmitter.minEmission = 0;
						subchild.particleEmitter.maxEmission = 0;
					}
				}	
			}			
			Destroy(child.gameObject, 2.0f);
		}
	}
	public bool InWeakZone(Vector3 collisionPoint){
	
		if(!m_UseWeakPoint){
			return false;
		}
		// Local space makes the weak zone follow the object's position, rotation and scale.
		Vector3 colPoint = transform.InverseTransformPoint(collisionPoint);;
		if(colPoint.x >= m_WeakZoneTopLeft.x &&
			colPoint.y <= m_WeakZoneTopLeft.y &&
			colPoint.x <= m_WeakZoneBottomRight.x &&
			colPoint.y >= m_WeakZoneBottomRight.y){
			return true;
		}
		return false;
	}
	
	// search for the collision victims and if found add to point value
	bool FindCollisionScorePoints(Transform self, Transform other, int score){
		// Adds the score to the first existing popup that already records this pair, so repeated
		// contacts grow one number. A true return tells the caller to skip making a new popup.
		GameObject[] points = GameObject.FindGameObjectsWithTag ("Points");
		foreach(GameObject point in points){
			PointsScript pointsScript = point.GetComponent<PointsScript>();
			if(pointsScript){
				if(pointsScript.IsVictim(self, other)){
					pointsScript.m_Value+=score;
					point.guiText.text = "+"+pointsScript.m_Value;
					Messenger<int>.Broadcast("score", score);
					return true;
				}
			}
		}
		return false;
	}
	// score the points and propagate onto score manager
	Transform ScorePoints(int score, int multiplier, Vector3 scorePos, Color scoreTextColor, bool altFont=false){	
		
		Transform points = null;
		if(m_PointsPrefab){
			points = (Transform)Instantiate(m_PointsPrefab);
			Destroy(points.gameObject, 3.5f);
			if(points.guiText){
				if(altFont){
					points.GetComponent<GUITextAltFontScript>().SetAltFont();				
				}
				points.GetComponent<GUITextToWorldScript>().SetReference(gameObject, scorePos);
				// A distinct z per popup keeps overlapping GUIText popups apart.
				points.position = new Vector3(points.position.x, points.position.y, 10.0f+m_PointOffset);
				m_PointOffset++;
				if(m_PointOffset > 50){
					m_PointOffset = 0;
				}
				if(multiplier>1){
					points.guiText.text = "+"+(score/multiplier) + " x " + multiplier;
				}
				else{
					points.guiText.text = "+"+score;
				}
				points.guiText.material.color = scoreTextColor;
				points.GetComponent<TextColorScript>().m_Color = scoreTextColor;
			}
			else if(points.GetComponent<TextMesh>()){
				
				points.position = transform.TransformPoint(scorePos);
				// A render queue of 10000 draws the text after other geometry.
				points.renderer.material.renderQueue = 10000;
				TextMesh mesh = points.GetComponent<TextMesh>();
				if(multiplier>1){
					mesh.text = "+"+(score/multiplier) + " x " + multiplier;
				}
				else{
					mesh.text = "+"+score;
				}
			}
			
			Messenger<int>.Broadcast("score", score);
			points.GetComponent<PointsScript>().m_Value = score;
			return points;
			
		}		
		return null;
	}
	
	void BurnBonus(){
	}
	
	/// <summary>
	/// Plays a tag-specific sound and turns the collider into a trigger with a frozen rigidbody so
	/// the remains stop pushing things. It hides renderers and bumps the round counters for
	/// buildings or enemies.
	/// </summary>
	void Died(){
		if(transform.tag == "Enemy"){
			Messenger<GameObject>.Broadcast("fireballimpactsound", gameObject);
		}
		else{
			Messenger<GameObject>.Broadcast("breaksound", gameObject);		
		}
		
		if(m_DisableRigidBodyOnDied){
			this.collider.isTrigger = true;
			if(rigidbody && !rigidbody.isKinematic){
				rigidbody.velocity = Vector3.zero;
				rigidbody.isKinematic = true;
			}
		}
		
		MeshRenderer renderer = GetComponent<MeshRenderer>();
		if(m_HideOnDied && renderer){
			renderer.enabled = false;
		}
		
		// Child renderers are hidden even when m_HideOnDied is false.
		foreach(Transform child in transform){
			
			MeshRenderer[] childrenRenderers = child.GetComponentsInChildren<MeshRenderer>();
			foreach(MeshRenderer childRenderer in childrenRenderers){
				if(childRenderer){
					childRenderer.enabled = false;
				}
			}
			
			SkinnedMeshRenderer[] childrenSkinRenderers = child.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach(SkinnedMeshRenderer childRenderer in childrenSkinRenderers){
				if(childRenderer){
					childRenderer.enabled = false;
				}
			}
		
		}
		
		if(transform.tag == "Building"){
			CachedPlayerPrefs.SetInt("BTC_Pref_RoundBuildingsDestroyed", CachedPlayerPrefs.GetInt("BTC_Pref_RoundBuildingsDestroyed", 0) + 1);		
		}
		
		if(transform.tag == "Enemy"){
			CachedPlayerPrefs.SetInt("BTC_Pref_RoundEnemiesDestroyed", CachedPlayerPrefs.GetInt("BTC_Pref_RoundEnemiesDestroyed", 0) + 1);		
		}

	}
	/// <summary>
	/// Hitting ground, a breakable or an enemy counts the death as collision damage; otherwise it
	/// counts as fire damage, only if m_DeathPoints is set. Both paths end in Died.
	/// </summary>
	void OnDiedCollision(Collision collisionInfo){
		
		
		if( collisionInfo.transform.tag == "Ground" || 
			collisionInfo.transform.tag == "Breakable" ||
			collisionInfo.transform.tag == "Enemy"){
			
			// The cast binds before the multiply: a max health of 7.9 gives 70 points and adds 7
			// to the counter.
			int roundPoints = (int)m_Health.m_HealthMax*10;
			if(m_PointsPrefab){
				CachedPlayerPrefs.SetInt("BTC_Pref_CollDamageValue", CachedPlayerPrefs.GetInt("BTC_Pref_CollDamageValue", 0) + (roundPoints/10));
			}
			ScorePoints(roundPoints, 1, Vector3.zero, Color.white, true); // how much damage was caused by a collision
		}
		else if(m_DeathPoints){
			int roundPoints = (int)m_Health.m_HealthMax*10;
			if(m_PointsPrefab){
				CachedPlayerPrefs.SetInt("BTC_Pref_FireBallDamageValue", CachedPlayerPrefs.GetInt("BTC_Pref_FireBallDamageValue", 0) + (roundPoints/10));
			}
			ScorePoints(roundPoints, 1, Vector3.zero, Color.white, true); // how much damage was caused by fire
		}
		Died();	
	}
	void OnDied(float damage){
		if(m_DeathPoints){
			int roundPoints = (int)m_Health.m_HealthMax*10;
			if(m_PointsPrefab){
				CachedPlayerPrefs.SetInt("BTC_Pref_FireBallDamageValue", CachedPlayerPrefs.GetInt("BTC_Pref_FireBallDamageValue", 0) + (roundPoints/10));
			}
			ScorePoints(roundPoints, 1, Vector3.zero, Color.white, true); // how much damage was caused by fire
			
		}
		Died();	
	}
	void OnDamageOverTimeCaused(float damage){	
		// Stays a float here, so fractional damage is not truncated.
		float roundPoints = damage*10;
		m_BurnDamageBonus+=roundPoints;
	}
	void OnExplosionDamageCaused(float damage){
		// The cast truncates first: damage 3.7 gives 30 points and adds 3 to the counter.
		int roundPoints = (int)damage*10;
		if(m_PointsPrefab){
			CachedPlayerPrefs.SetInt("BTC_Pref_ExplosiveDamageValue", CachedPlayerPrefs.GetInt("BTC_Pref_ExplosiveDamageValue", 0) + (int)damage);
		}
		ScorePoints(roundPoints, 1, Vector3.zero, Color.red, true); // how much damage was caused by explosion
	}
	/// <summary>
	/// Checked in priority order: a launchable projectile, a Boulder, then a Building self hit by
	/// building pieces, breakables or ground.
	/// </summary>
	void OnCollisionDamageCaused(Collision collisionInfo){
		
		LaunchableScript launchable = collisionInfo.transform.GetComponent<LaunchableScript>();
		if(launchable){	
			
			bool weakZone = false;
			// Pale yellow, (254,254,128)/255.
			Color colorFire = Color.white;
			colorFire.r = (254.0f/255.0f);
			colorFire.g = (254.0f/255.0f);
			colorFire.b = (128.0f/255.0f);
		
			// For example, speed 4.6 truncates to 4, giving 40 points; with m_DamageMult 1.5 that
			// becomes 60.
			int roundPoints = (int)collisionInfo.relativeVelocity.magnitude*10;
			roundPoints = (int)(roundPoints*launchable.m_DamageMult);
			// A weak-zone hit replaces the speed-based points with full max health times ten and
			// uses the alternate font.
			if(InWeakZone(collisionInfo.contacts[0].point)){
				if(m_Health){ // if we're collide over a weak zone on the building we do max damage to it and update fancy score
					roundPoints = (int)m_Health.m_HealthMax*10;
					weakZone = true;
				}
			}
			
			if(m_PointsPrefab){
				CachedPlayerPrefs.SetInt("BTC_Pref_FireBallDamageValue", CachedPlayerPrefs.GetInt("BTC_Pref_FireBallDamageValue", 0) + (roundPoints/10));
			}
			
			// The combo scales the total and shows as the multiplier: 60 points with combo 2
			// scores 120, shown as "+60 x 2".
			int combo = launchable.GetScoreCombo();
			
			ScorePoints(roundPoints*combo, combo, transform.InverseTransformPoint(collisionInfo.contacts[0].point), colorFire, weakZone); // how much damage was caused by a collision
			
		}
		else if(collisionInfo.transform.tag == "Boulder"){
			// Flat 250 points, adding 25 to the counter.
			int roundPoints = 250;
			if(m_PointsPrefab){
				CachedPlayerPrefs.SetInt("BTC_Pref_CollDamageValue", CachedPlayerPrefs.GetInt("BTC_Pref_CollDamageValue", 0) + (roundPoints/10));
			}
			ScorePoints(roundPoints, 1, Vector3.zero, Color.white);
			
		}else if(tag == "Building"){
		
			if( collisionInfo.transform.tag == "Building" ||
				collisionInfo.transform.tag == "BuildingExtra" ||
				collisionInfo.transform.tag == "Breakable" ||
				collisionInfo.transform.tag == "Ground"){
				
				int roundPoints = (int)collisionInfo.relativeVelocity.magnitude*10;
				if(m_PointsPrefab){
					CachedPlayerPrefs.SetInt("BTC_Pref_CollDamageValue", CachedPlayerPrefs.GetInt("BTC_Pref_CollDamageValue", 0) + (roundPoints/10));
				}
				
				// A new popup records the pair, so later contacts between the same two objects add
				// to it.
				if(!FindCollisionScorePoints(transform, collisionInfo.transform, roundPoints)){
					Transform boardPoints = ScorePoints(roundPoints, 1, transform.InverseTransformPoint(collisionInfo.contacts[0].point), Color.white); // how much damage was caused by a collision
					if(boardPoints){
						boardPoints.GetComponent<PointsScript>().SetCollisionVictims(transform, collisionInfo.transform);
					}
				}
				
			}
			
		}
	}
	/// <summary>
	/// Topple damage needs the body nearly at rest, with speed and angular speed at most 1, and
	/// gravity present.
	/// </summary>
	void OnCollisionStay(Collision collisionInfo){
		bool allowHit = true;
		if(rigidbody){
			if(rigidbody.velocity.magnitude > 1.0f || rigidbody.angularVelocity.magnitude>1.0f){
				allowHit = false;
			}
		}
		if(Physics.gravity.magnitude <= 0.0f){
			allowHit = false;
		}
		
		if(allowHit && m_ToppleDamage>0.0f){
			// A dot product below 0.707 means local up is more than about 45 degrees from the
			// direction opposite gravity; the timer counts down only while tilted and resets when
			// upright.
			if(Vector3.Dot(Physics.gravity.normalized*-1.0f, transform.up) < 0.707){
				m_ToppleDamageTimer-=Time.deltaTime;
			}
			else{
				m_ToppleDamageTimer = m_ToppleDamageTime;
			}
			
		    // The timer starts at 0, so a first contact already tilted deals damage at once; after
		    // that it repeats every m_ToppleDamageTime seconds.
		    if(m_ToppleDamageTimer<0.0f){
				gameObject.SendMessage("OnTakeDamage", m_ToppleDamage, SendMessageOptions.DontRequireReceiver);
				m_ToppleDamageTimer = m_ToppleDamageTime;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {	
		float health = 100.0f;
		if(m_Health){
			health = m_Health.GetHealth();
		}
		if(m_StaticDamageList != null){
			for(int i=0; i<m_StaticDamageList.Length; i++){
				// Several stages can fire in the same frame when health falls past several
				// thresholds.
				if(m_StaticDamageList[i].m_Enabled && !m_StaticDamageList[i].m_Active && health <= m_StaticDamageList[i].m_HealthStart){
					if(m_StaticDamageList[i].m_SwapMaterial){
						
						Messenger<GameObject>.Broadcast("breaksound", gameObject);
						
						// When several stages swap, the last one applied decides the weak-point
						// flag.
						m_UseWeakPoint = m_StaticDamageList[i].m_WeakPointMaterial;

						foreach(Transform child in transform){
							MeshRenderer renderer = child.GetComponent<MeshRenderer>();
							
							if(renderer){
								renderer.material = m_StaticDamageList[i].m_SwapMaterial;
							}
						}
					}					
					// The mesh swap is skipped once health reaches zero.
					if(health > 0.0f){					
						if(m_StaticDamageList[i].m_SwapMesh){
							
							Messenger<GameObject>.Broadcast("breaksound", gameObject);
							
							m_UseWeakPoint = m_StaticDamageList[i].m_WeakPointMaterial;

							// Only the child that is m_SwapMesh, with its direct children, stays
							// visible; every other child's renderer is hidden.
							foreach(Transform child in transform){
								bool active = false;
								if(child.gameObject == m_StaticDamageList[i].m_SwapMesh){
									active = true;
								}
								MeshRenderer renderer = child.GetComponent<MeshRenderer>();
								
								if(renderer){
									renderer.enabled = active;
								}
								foreach(Transform subChild in child){
									renderer = subChild.GetComponent<MeshRenderer>();
									
									if(renderer){
										renderer.enabled = active;
									}	
								}
							}
						}
					}					
					if(m_StaticDamageList[i].m_SpawnPrefab){
						// Only one live spawn per stage.
						if(!m_StaticDamageList[i].m_SpawnRef){
							Transform spawn = (Transform)Instantiate(m_StaticDamageList[i].m_SpawnPrefab, transform.TransformPoint(m_StaticDamageList[i].m_SpawnOffset), transform.rotation);
							m_StaticDamageList[i].m_SpawnRef = spawn;
							if(m_StaticDamageList[i].m_Parent){
								m_StaticDamageList[i].m_SpawnRef.parent = transform;
							}
							if(m_StaticDamageList[i].m_OneShot){
								m_StaticDamageList[i].m_Enabled = false;
							}
							if(m_StaticDamageList[i].m_LifeSpan>0.0f){
								Destroy(m_StaticDamageList[i].m_SpawnRef.gameObject, m_StaticDamageList[i].m_LifeSpan);
							}
							
							foreach(Transform child in spawn){
								if(child.rigidbody){
									// Each spawned child rigidbody gets x in [-1,1], y = 1 and z
									// in [-1,-0.5].
									child.rigidbody.velocity = new Vector3(Random.Range(-1.0f, 1.0f), 1.0f, Random.Range(-0.5f, -1.0f));
									child.rigidbody.angularVelocity = Random.onUnitSphere;
								}
							}
						}
					}
					
					m_StaticDamageList[i].m_Active = true;
				}
				else{
					// Runs for stages not triggering this frame. It removes the spawn once health
					// drops below a positive m_HealthEnd; zero or less keeps it, limited only by
					// m_LifeSpan.
					if(m_StaticDamageList[i].m_SpawnRef && health < m_StaticDamageList[i].m_HealthEnd && m_StaticDamageList[i].m_HealthEnd > 0.0f){
						Destroy(m_StaticDamageList[i].m_SpawnRef.gameObject);
					}
				}
			}
		}
	}
}
