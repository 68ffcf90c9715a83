/*
 * Oscillates the object around its placed position by up to ±m_MaxWaveOffset on a sine wave; Start
 * overwrites m_StartPosition with that position.
 */
using UnityEngine;

public class GUITextureWaveScript : MonoBehaviour
{
	public Vector3 m_StartPosition;
	public Vector3 m_MaxWaveOffset;
	public float m_WaveRate = 1f;
	
	void Start()
	{
		m_StartPosition = transform.position;
	}
	
    void Update()
    {
		Vector3 newPos = m_StartPosition + m_MaxWaveOffset * Mathf.Sin(Time.time*m_WaveRate);
		
		transform.position = newPos;
    }
}
