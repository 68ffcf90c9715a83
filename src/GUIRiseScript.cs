/*
 * Moves the object straight up at m_Rate units per second, every frame, without stopping.
 */
using UnityEngine;

public class GUIRiseScript : MonoBehaviour
{
	public float m_Rate = 1f;
	
	void Start()
	{
	}
	
    void Update()
    {
		Vector3 pos = transform.position;
		
		pos += Vector3.up * m_Rate * Time.deltaTime;
		
		transform.position = pos;
    }
}
