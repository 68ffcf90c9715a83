/*
 * At Start, sets this GUI text's material colour to m_Color.
 */
using UnityEngine;

public class TextColorScript : MonoBehaviour
{
	public Color m_Color = Color.white;
	
	void Start()
	{
		guiText.material.color = m_Color;
	}
}
