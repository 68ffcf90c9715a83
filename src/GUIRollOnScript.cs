using UnityEngine;

public class GUIRollOnScript : MonoBehaviour
{
	private Vector3 m_DefaultPosition;
	public Vector3 m_StartOffset;
	public float m_Rate = 1f;
	
	void Start()
	{
		m_DefaultPosition = transform.position;
		// The element starts m_StartOffset away from where it was placed, then eases back there.
		transform.position = m_DefaultPosition + m_StartOffset;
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
