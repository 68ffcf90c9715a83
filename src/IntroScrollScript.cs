/*
 * Once m_ScrollStartTime has passed, scrolls a wide GUI texture left at m_ScrollRate pixels per
 * second, stopping for good when its right edge meets the screen's right edge.
 */
using UnityEngine;

public class IntroScrollScript : MonoBehaviour
{
	float m_IntroTimer = 0f;
	bool m_ScrollFinished = false;
	float m_MaxScrollOffset;
	
	public float m_ScrollStartTime = 2.5f;
	public float m_EndTime = 17f;
	public float m_ScrollRate = 40f;

	void Start ()
	{
		m_IntroTimer = 0f;
	}
	
	void Update()
	{
		m_IntroTimer += Time.deltaTime;
		
		// This is recomputed every frame. For example, a 2048-wide inset on a 1024-wide screen
		// stops at x = -1024.
		m_MaxScrollOffset = guiTexture.pixelInset.width - Screen.width;
		
		if( m_ScrollFinished == false && m_IntroTimer > m_ScrollStartTime )
		{
			float ScrollDelta = -m_ScrollRate * Time.deltaTime;
			Rect newRect = guiTexture.pixelInset;
			
			newRect.x += ScrollDelta;
			if( newRect.x < -m_MaxScrollOffset )
			{
				newRect.x = -m_MaxScrollOffset;
				m_ScrollFinished = true;
			}
			guiTexture.pixelInset = newRect;
		}
	}
}
