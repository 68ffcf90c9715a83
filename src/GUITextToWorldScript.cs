/*
 * Pins a GUI element to a point offset from a reference object, converting that point each frame
 * to 0–1 screen coordinates.
 */
using UnityEngine;

public class GUITextToWorldScript : MonoBehaviour
{
	private GameObject m_ReferenceGob;
	private Vector3 m_ReferenceOffset;
	private Vector3 m_ReferenceGobPos;
	
	void Start()
	{
	}
	
	Vector2 GetGUIPos(Vector3 worldPos)
	{
		Vector2 screenPt = Camera.main.WorldToScreenPoint(worldPos);
		
		// Converts pixels to a fraction of the screen: on 1024x768, point (512, 192) gives (0.5,
		// 0.25).
		Vector2 retPos = new Vector2(screenPt.x/Screen.width, screenPt.y/Screen.height);
		
		return retPos;
	}
	
	
	public void SetReference(GameObject gob, Vector3 offset)
	{
		m_ReferenceGob = gob;
		m_ReferenceOffset = offset;
		
		m_ReferenceGobPos = m_ReferenceGob.transform.TransformPoint(m_ReferenceOffset);
		
		Vector3 pos = GetGUIPos(m_ReferenceGobPos);
		pos.z = transform.position.z;
		transform.position = pos;
	}
	
	void Update()
	{
		// If the reference is destroyed, the last computed point is kept, so the element stays
		// put.
		if(m_ReferenceGob)
		{
			m_ReferenceGobPos = m_ReferenceGob.transform.TransformPoint(m_ReferenceOffset);
		}
		
		Vector3 pos = GetGUIPos(m_ReferenceGobPos);
		pos.z = transform.position.z;
		transform.position = pos;
	}
}
