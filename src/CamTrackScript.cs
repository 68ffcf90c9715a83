/*
 * Broadcasts a one-time camera tracking request once the rigidbody first exceeds m_SpeedToTrack;
 * m_LockMovement picks the locking message.
 */
using UnityEngine;

public class CamTrackScript : MonoBehaviour {

	public float m_SpeedToTrack = 2.0f;
	private bool m_Tracking = false;
	
	public bool m_LockMovement = false;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!m_Tracking && rigidbody){
			if(rigidbody.velocity.magnitude > m_SpeedToTrack){
				if(m_LockMovement){
					Messenger<GameObject>.Broadcast("camtracklock", gameObject);
				}
				else{
					Messenger<GameObject>.Broadcast("camtrack", gameObject);
				}
				
				// Latches so the request is sent only once.
				m_Tracking = true;
			}
		}
	}
}
