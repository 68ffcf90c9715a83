/*
 * Holds a special launchable for the launcher tagged "BabyZilla". Once its locked breakables allow
 * it, input makes it kinematic, tells the camera to track it, and it flies toward the launcher's
 * launch point. It destroys itself when a round ends or the zilla is killed.
 */
using UnityEngine;

public class YumScript : MonoBehaviour
{
	public Transform m_SpecialLaunchable;
	public GameObject[] m_LockedBreakables;
	public float m_MoveRate = 15f;

	private bool m_Moving = false;
	private LauncherScript m_BabyZillaRef;

    void Start()
    {
		// Spawned 1000 units below the origin, out of view, and pre-initialised.
		Transform launchable = (Transform)Instantiate(m_SpecialLaunchable, Vector3.zero - Vector3.up * 1000f, Quaternion.identity);
		if(launchable)
			launchable.GetComponent<LaunchableScript>().PreInit();
			
		m_BabyZillaRef = GameObject.FindWithTag("BabyZilla").GetComponent<LauncherScript>();
		
		// Each instance raises this stored count by one.
		PlayerPrefs.SetInt("BTC_Pref_YumsMaxValue", PlayerPrefs.GetInt("BTC_Pref_YumsMaxValue") + 1);
		
		Messenger<bool>.AddListener("roundend", OnRoundEnd);
		Messenger.AddListener("zilla killed", OnKilled);
    }
	
	void OnDisable()
	{
		Messenger<bool>.RemoveListener("roundend", OnRoundEnd);
		Messenger.RemoveListener("zilla killed", OnKilled);
	}
	
	public void OnInput()
	{
		// A launch is allowed when there are no locked breakables, or once any one of them is gone
		// or has no health left.
		bool canLaunch = m_LockedBreakables.Length > 0 ? false : true;
		foreach(GameObject breakable in m_LockedBreakables)
		{
			if(!breakable || breakable.GetComponent<HealthScript>().GetHealth() <= 0f)
			{
				canLaunch = true;
			}
		}
		
		if(canLaunch)
		{
			rigidbody.isKinematic = true;
	        rigidbody.collider.isTrigger = true;
			Messenger<GameObject>.Broadcast("camtrack", gameObject);
		}
	}
	
	void FixedUpdate()
	{
		if(rigidbody.isKinematic)
		{
			Vector3 dir = m_BabyZillaRef.GetLaunchableOffset() - transform.position;
			dir.Normalize();
			transform.Translate(dir * m_MoveRate * Time.deltaTime, Space.World);
		}
	}
	
	void OnKilled()
	{
		Destroy(gameObject);
	}
	
	void OnRoundEnd(bool success)
	{
		Destroy(gameObject);
	}
}
