/*
 * Swaps the GUIText font to m_AltFont on request, if one is assigned.
 */
using UnityEngine;

public class GUITextAltFontScript : MonoBehaviour
{
	public Font m_AltFont;
	
	void Start()
	{
	}
	
	public void SetAltFont()
	{
		if(m_AltFont)
		{
			guiText.font = m_AltFont;
		}
	}
}
