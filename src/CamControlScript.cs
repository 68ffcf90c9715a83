using UnityEngine;

/// <summary>
/// The main camera: eases in x and y toward what "camtrack" or "camtracklock" names, is knocked by
/// "camshake" and eases back to where it started on "camreset".
/// </summary>
public class CamControlScript : MonoBehaviour
{
	public float m_TrackRate = 2f;

	private Vector3 m_StartPosition;
	// Where the camera eases to: the followed object's x and y, else where it was left.
	private Vector3 m_RestPosition;
	private GameObject m_Tracked;
	private bool m_Following;
	private bool m_Locked;

	void Start()
	{
		m_StartPosition = transform.position;
		m_RestPosition = m_StartPosition;

		Messenger<GameObject>.AddListener("camtrack", OnCamTrack);
		Messenger<GameObject>.AddListener("camtracklock", OnCamTrackLock);
		Messenger<Vector3>.AddListener("camshake", OnCamShake);
		Messenger.AddListener("camreset", OnCamReset);
	}

	void OnDisable()
	{
		Messenger<GameObject>.RemoveListener("camtrack", OnCamTrack);
		Messenger<GameObject>.RemoveListener("camtracklock", OnCamTrackLock);
		Messenger<Vector3>.RemoveListener("camshake", OnCamShake);
		Messenger.RemoveListener("camreset", OnCamReset);
	}

	void OnCamTrack(GameObject go)
	{
		// A locked object keeps the camera while it exists.
		if (m_Locked && m_Tracked)
			return;

		m_Tracked = go;
		m_Following = true;
		m_Locked = false;
	}

	void OnCamTrackLock(GameObject go)
	{
		m_Tracked = go;
		m_Following = true;
		m_Locked = true;
	}

	void OnCamShake(Vector3 offset)
	{
		transform.position += offset;
	}

	void OnCamReset()
	{
		m_Tracked = null;
		m_Following = false;
		m_Locked = false;
		m_RestPosition = m_StartPosition;
	}

	void Update()
	{
		if (m_Tracked)
		{
			m_RestPosition.x = m_Tracked.transform.position.x;
			m_RestPosition.y = m_Tracked.transform.position.y;
		}
		else if (m_Following)
		{
			// The followed object is gone: the camera stays where it is.
			m_Following = false;
			m_RestPosition.x = transform.position.x;
			m_RestPosition.y = transform.position.y;
		}

		transform.position = Vector3.Lerp(transform.position, m_RestPosition, m_TrackRate * Time.deltaTime);
	}
}
