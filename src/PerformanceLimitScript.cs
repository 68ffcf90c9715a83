/*
 * In Awake, destroys this whole GameObject if the tagged PerformanceManager reports an FPS below
 * m_MinFPS; it is kept when no manager is found.
 */
using UnityEngine;

public class PerformanceLimitScript : MonoBehaviour {

	public float m_MinFPS = 30f;
	
	void Awake () {
		
		GameObject managerObject = GameObject.FindWithTag("PerformanceManager");
		
		if (managerObject)
		{
			PerformanceManagerScript manager = managerObject.GetComponent<PerformanceManagerScript>();

			if (manager && manager.GetFPS() < m_MinFPS)
			{
				Destroy(gameObject);
			}
		}
	}
}
