/*
 * Adds black drop shadows to a GUI text, made of child GUI text objects that copy its anchor,
 * alignment, font and offset. OnEnable builds one bottom-right shadow, or four when m_NumShadows
 * is above 1, and OnDisable destroys them. Every frame Update copies the original's text, enabled
 * state and alpha onto each shadow.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextShadowScript : MonoBehaviour
{
	List<GameObject> m_ShadowText;
	public int m_NumShadows = 1;
	
	GameObject CreateShadow( Vector2 offsetPos )
	{
		GameObject textCopy = new GameObject( "TextCopy" );
		if( textCopy != null ) 
		{
			textCopy.AddComponent(typeof(GUIText));
			textCopy.AddComponent(typeof(TextColorScript));
			// Set right after adding, so TextColorScript's own Start applies black rather than its
			// default white.
			textCopy.GetComponent<TextColorScript>().m_Color = Color.black; 
			textCopy.guiText.anchor = guiText.anchor;
			textCopy.guiText.alignment = guiText.alignment;
			textCopy.guiText.font = guiText.font;
			// The offset is added to the original's pixel offset. For example, the bottom shadow
			// sits 2.5 px right of and 2.5 px below the text.
			textCopy.guiText.pixelOffset = guiText.pixelOffset + offsetPos;
			textCopy.transform.parent = this.transform;
			
			textCopy.transform.localPosition = Vector3.zero;
			Vector3 localPos = Vector3.zero;
			// Just behind the text, which draws over it.
			localPos.z = -0.5f;
			textCopy.transform.localPosition = localPos;
			
			return textCopy;
		}
		return null;
	}
	
	/// <summary>
	/// Shadows are destroyed with each disable and made again with each enable.
	/// </summary>
	void OnDisable()
	{
		if( m_ShadowText != null &&
			m_ShadowText.Count > 0 )
		{
			foreach( GameObject shadow in m_ShadowText )
				Destroy( shadow.gameObject );
		}
	}
	
	void OnEnable()
	{
		// A fresh list is made on every enable, since OnDisable destroyed the previous shadows.
		m_ShadowText = new List<GameObject>();
		
		// Any value of 1 or less, including 0, still gets the bottom shadow.
		if( m_NumShadows > 1 )
		{
			// Less light.
			m_ShadowText.Add ( CreateShadow( new Vector2( 1, 1 ) ) );
			m_ShadowText.Add ( CreateShadow( new Vector2( -1, 1 ) ) );
			m_ShadowText.Add ( CreateShadow( new Vector2( -1, -1 ) ) );
		}		
		
		// Bottom shadow.
		m_ShadowText.Add ( CreateShadow( new Vector2( 2.5f, -2.5f ) ) );
	}
	
	void Update()
	{
		// Follow original.
		foreach( GameObject shadow in m_ShadowText )
		{
			if( shadow == null )
				continue;
		
			shadow.guiText.text = guiText.text;
			shadow.guiText.enabled = guiText.enabled;
			
			// Keeps the shadow's black and takes only the original's alpha, so a fade on the text
			// also fades its shadows.
			Color copyColor = shadow.guiText.material.color;
			copyColor.a = guiText.material.color.a;
			shadow.guiText.material.color = copyColor;
		}
	}
}
