/*
 * Fires an instant ray toward a target out to twice its distance, spawns each impact prefab at the
 * hit point facing along the surface normal, and destroys itself whether or not anything was hit.
 */
using UnityEngine;

public class InstantScan : MonoBehaviour {
	public float m_Damage = 5.0f;
	
	public Transform[] m_ImpactSpawnList = null;
	// Use this for initialization
	void Start () {
	
	}
	
	public void Fire(GameObject target)
	{
		Vector3 dir = (target.transform.position-transform.position);
		float max_dist = dir.magnitude*2.0f;
		dir.Normalize();
		
		RaycastHit hit_obj = new RaycastHit();
		if(Physics.Raycast(transform.position, dir, out hit_obj, max_dist))
		{
			for(int i = 0; i < m_ImpactSpawnList.Length; ++i)
			{
				Quaternion quat = Quaternion.LookRotation(hit_obj.normal);
				Instantiate (m_ImpactSpawnList[i],
							hit_obj.point,
							quat);
			}
		}

		Destroy(gameObject);
	}
}
