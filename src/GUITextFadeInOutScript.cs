/*
 * Fades a GUIText's material in from transparent to its authored alpha and out to zero on
 * "loadlevel". The fade pauses while the text is disabled.
 */
using UnityEngine;

public class GUITextFadeInOutScript : MonoBehaviour
{
	private float m_DesiredAlpha;
	public float m_FadeRate = 5f;
	
	void Start()
	{
		m_DesiredAlpha = guiText.material.color.a;
		UpdateAlpha(0f);
		Messenger<string>.AddListener("loadlevel", OnHide);
	}
	
	void OnDisable()
	{
		Messenger<string>.RemoveListener("loadlevel", OnHide);
	}
	
	void UpdateAlpha(float alpha)
	{
		Color icolor = guiText.material.color;
		icolor.a = alpha;
		guiText.material.color = icolor;
	}
	
	void OnHide(string levelName)
	{
		m_DesiredAlpha = 0f;
	}
	
    void Update()
    {
		if(guiText.enabled)
		{
			// Each frame closes m_FadeRate*deltaTime of the remaining gap, so the fade slows as it
			// nears the target.
			float alpha = Mathf.Lerp(guiText.material.color.a, m_DesiredAlpha, m_FadeRate * Time.deltaTime);
	        UpdateAlpha(alpha);
		}
    }
}
