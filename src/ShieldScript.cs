/*
 * A shield that destroys non-kinematic launchables entering its trigger, spraying sparks and
 * broadcasting an impact sound. It watches a power source: while the source's health is zero or
 * less, it wobbles its scale, sparks at random points on its collider and blinks child renderers.
 * Once the source object is gone, it broadcasts the shield-down sound, shows floating "+2500"
 * text, sends 2500 score, adds 250 to the stored fireball damage value and destroys itself.
 */
using UnityEngine;

public class ShieldScript : MonoBehaviour {
	
	public GameObject m_PowerSource = null;
	/// <summary>
	/// Null when no source is set or the source has no HealthScript; the dying branch then never
	/// runs.
	/// </summary>
	private HealthScript m_PowerSourceHealth = null;
	
	private Vector3 m_DefaultScale;
	
	public Transform m_SparksPrefab;
	
	private bool m_PlayedDying;
	
	private float m_DeadSparksTime = 0f;
	
	public Transform m_PointsPrefab;
	public Color m_PointsColor = Color.white;
	
	public Color m_ShieldColor = Color.white;
	
	void Start () {
	
		m_DefaultScale = transform.localScale;
		
		if (m_PowerSource)
		{
			m_PowerSourceHealth = m_PowerSource.GetComponent<HealthScript>();
		}
		
		tk2dAnimatedSprite[] sprites = GetComponentsInChildren<tk2dAnimatedSprite>();
		
		foreach(tk2dAnimatedSprite sprite in sprites)
		{
			sprite.color = m_ShieldColor;
		}
	}
	
	void ShootSparks(Vector3 sparkLoc)
	{
		Messenger<GameObject>.Broadcast("shieldimpactsound", gameObject);
		
		if (m_SparksPrefab)
		{
			Instantiate(m_SparksPrefab, sparkLoc, Quaternion.identity);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Launchable" && !other.rigidbody.isKinematic)
		{
			ShootSparks(other.transform.position);	
			Destroy(other.gameObject);
		}
	}
	
	void Update () 
	{	
		// Also true when no source was ever assigned, so such a shield is removed on its first
		// Update.
		if (!m_PowerSource)
		{
			if (!m_PlayedDying)
			{
				Messenger<GameObject>.Broadcast("shielddownsound", gameObject);
	
				m_PlayedDying = true;
			}
			
			
			if (m_PointsPrefab)
			{
				Transform shieldPointsObject = (Transform)Instantiate(m_PointsPrefab);
				// The text follows this object at its collider center offset and is destroyed
				// after 3.5 seconds.
				shieldPointsObject.GetComponent<GUITextToWorldScript>().SetReference(gameObject, collider.bounds.center - transform.position);
				
				Destroy(shieldPointsObject.gameObject, 3.5f);
				
				shieldPointsObject.GetComponent<TextColorScript>().m_Color = m_PointsColor;
				shieldPointsObject.guiText.material.color = m_PointsColor;
				shieldPointsObject.guiText.text = "+" + 2500;
				Messenger<int>.Broadcast("score", 2500);
	
				CachedPlayerPrefs.SetInt("BTC_Pref_FireBallDamageValue", CachedPlayerPrefs.GetInt("BTC_Pref_FireBallDamageValue", 0) + 250);
			}
			
			Destroy(gameObject);
		}
		else if (m_PowerSourceHealth && m_PowerSourceHealth.GetHealth() <= 0f)
		{
			// Each frame the target shrinks by a new random amount up to 0.25 on x and y, which
			// makes the scale jitter.
			transform.localScale = Vector3.Lerp(transform.localScale, m_DefaultScale - Vector3.up * Random.value * 0.25f - Vector3.right * Random.value * 0.25f, 5f * Time.deltaTime);
			
			m_DeadSparksTime -= Time.deltaTime;
			// The timer starts at 0, so the first spark fires on the first dying frame.
			if (m_DeadSparksTime <= 0f)
			{
				// For x, a random value r of 0 gives the right edge and 1 the left; y spans center
				// to top, and z spans the full depth.
				ShootSparks(collider.bounds.center + Vector3.up * collider.bounds.extents.y * Random.value + Vector3.right * (collider.bounds.extents.x - collider.bounds.size.x * Random.value) + Vector3.forward * (collider.bounds.extents.z - collider.bounds.size.z * Random.value));
				m_DeadSparksTime = 0.33f + Random.value * 0.33f;
			}
			
			foreach(Transform child in transform)
			{
				if (child.renderer)
				{
					// Toggling every frame blinks the children at the frame rate.
					child.renderer.enabled = !child.renderer.enabled;
				}
			}
		}
	}
}
