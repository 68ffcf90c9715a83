/*
 * Fades a GUITexture in from transparent to its authored alpha, and back out to zero once a
 * "loadlevel" message arrives.
 */
using UnityEngine;

public class GUIFadeInOutScript : MonoBehaviour
{
	private float m_DesiredAlpha;
	public float m_FadeRate = 5f;

	void Start()
	{
		m_DesiredAlpha = guiTexture.color.a;
		UpdateAlpha(0f);
		Messenger<string>.AddListener("loadlevel", OnHide);
	}
	
	void OnDisable()
	{
		Messenger<string>.RemoveListener("loadlevel", OnHide);
	}
	
	void UpdateAlpha(float alpha)
	{
		Color icolor = guiTexture.color;
		icolor.a = alpha;
		guiTexture.color = icolor;
	}
	
	void OnHide(string levelName)
	{
		m_DesiredAlpha = 0f;
	}
	
    void Update()
    {
		// Lerping by m_FadeRate*deltaTime closes a fixed share of the gap each frame: at rate 5
		// and 60 fps about 8%, so the fade eases out.
		float alpha = Mathf.Lerp(guiTexture.color.a, m_DesiredAlpha, m_FadeRate * Time.deltaTime);
        UpdateAlpha(alpha);
    }
}
