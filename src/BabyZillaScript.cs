using UnityEngine;

public class BabyZillaScript : MonoBehaviour 
{
	public float m_ThrowModeTime = 5.0f; 
	private float m_ThrowModeTimer;
	
	private bool m_Hidden;
	
	/// <summary>
	/// Cleared at round end, so that after the round, leaving or entering the view is no longer
	/// announced.
	/// </summary>
	private bool m_BroadcastVisibile = true;
	
	public Transform m_PointsPrefab;

	// Use this for initialization
	void Start () 
	{
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
	}
	
	void OnDisable()
	{ Messenger<bool>.RemoveListener("roundend", OnRoundEnd); }
	
	//round end
	void OnRoundEnd (bool success)
	{
		m_BroadcastVisibile = false;
	}
	
	//in throw mode?
	public bool InThrowMode ()
	{
		// True for m_ThrowModeTime seconds after the last yum was eaten.
		return (m_ThrowModeTimer > 0.0f);
	}
	
	//event camera tells us it got shown on the screen.
	void OnBecameVisible() 
	{
		// Only a change from hidden to shown is announced. The first appearance is not announced,
		// since m_Hidden starts false.
		if(m_BroadcastVisibile && m_Hidden) { Messenger.Broadcast("zilla show"); }
		m_Hidden = false;
	}
	
	//sent when the object became invisible for all cameras.
	void OnBecameInvisible() 
	{
		if(m_BroadcastVisibile && !m_Hidden) { Messenger.Broadcast("zilla hide"); }
		m_Hidden = true;
	}
	
	void OnTriggerEnter (Collider other)
	{
		if(other.transform.tag == "Yum") 
		{
			Messenger.Broadcast("yum eaten");
			// Destroy takes effect at the end of the frame, so the YumScript can still be read
			// below.
			Destroy(other.gameObject);
			// Each yum eaten restarts the full timer rather than adding to it.
			m_ThrowModeTimer = m_ThrowModeTime;
			
			YumScript ys = other.transform.GetComponent<YumScript>();
			if(ys.m_SpecialLaunchable) 
			{ GetComponent<LauncherScript>().AddSpecialLaunchable(ys.m_SpecialLaunchable); }
		}
	}
	
	void Update () 
	{
		// The timer can end slightly below zero; only its sign is checked.
		if(m_ThrowModeTimer > 0.0f) { m_ThrowModeTimer -= Time.deltaTime; }
	}
}
