using UnityEngine;

public class GUIRollOnScript : MonoBehaviour
{
	private Vector3 m_DefaultPosition;
	public Vector3 m_StartOffset;
	public float m_Rate = 1f;
	
	void Start()
	{
		m_DefaultPosition = transform.position;
		// m_StartOffset is used as an absolute position, and the element then eases back to where
		// it was placed.
		transform.position = m_StartOffset;
	}

    void OnGUI()
    {
    }

    // Update is called once per frame
    void Update()
    {
		transform.position = Vector3.Lerp(transform.position, m_DefaultPosition, m_Rate * Time.deltaTime);
    }
}
