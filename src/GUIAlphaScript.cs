/*
 * Pulses a GUITexture's alpha on a sine wave between m_MinAlpha and the alpha it was authored
 * with.
 */
using UnityEngine;

public class GUIAlphaScript : MonoBehaviour
{
	private float m_DefaultAlpha = 0f;
	public float m_MinAlpha = 0.25f;
	public float m_Rate = 1f;
	
	void Start()
	{
        m_DefaultAlpha = guiTexture.color.a;
		UpdateAlpha(0f);
	}

	void UpdateAlpha(float alpha)
	{
		Color icolor = guiTexture.color;
		icolor.a = alpha;
		guiTexture.color = icolor;
	}

	void OnGUI()
	{
	}
	
    void Update()
    {
		// Maps sin from -1..1 to 0..1: with authored alpha 1 and min 0.25, alpha swings 0.25 to 1
		// every 2π/m_Rate seconds.
		float oscVal = (Mathf.Sin(Time.time * m_Rate) + 1f) / 2f;
		float alphaVal = m_MinAlpha + (oscVal * (m_DefaultAlpha - m_MinAlpha));
		UpdateAlpha(alphaVal);
    }
}
