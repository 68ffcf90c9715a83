using UnityEngine;

public class BurnDamageScript : MonoBehaviour {

	public float m_BurnTime = 5.0f;
	public float m_BurnDamage = 1.0f;
	
	private float m_BurnTimer = 0.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		m_BurnTimer-=Time.deltaTime;
		// The timer starts at zero, so the first tick lands on the first frame and then repeats
		// every m_BurnTime seconds.
		if(m_BurnTimer<0.001f){
			SendMessageUpwards("OnTakeDamageOverTime", m_BurnDamage, SendMessageOptions.DontRequireReceiver);
			m_BurnTimer = m_BurnTime;
		}
	}
}
