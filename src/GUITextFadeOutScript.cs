/*
 * Waits m_StartFadeTime seconds, then lowers the GUIText material's alpha by m_Rate per second
 * with no lower bound.
 */
using UnityEngine;

public class GUITextFadeOutScript : MonoBehaviour
{
	public float m_StartFadeTime = 1f;
	public float m_Rate = 1f;
	
	void Start()
	{
	}

    // Update is called once per frame
    void Update()
    {
		m_StartFadeTime -= Time.deltaTime;
		
		if(m_StartFadeTime <= 0f)
		{
			Color icolor = guiText.material.color;
			icolor.a -= m_Rate * Time.deltaTime;
			guiText.material.color = icolor;
		}
    }
}
