/*
 * Replaces the first configured substring found in a GUIText with spaces and shows that entry's
 * texture in a GUITexture object created at the text's position. The text is rescanned only when
 * it changes.
 */
using UnityEngine;

public class GUITextToTextureScript : MonoBehaviour
{
	[System.Serializable]
	public class TextToTextureInfo
	{
		public string m_String;
		public Texture m_Texture;
		public Rect m_PixelInset;
	}

	public bool m_HideText = false;
	public TextToTextureInfo[] m_TextToTextureList;

	private string m_LastStringEval = string.Empty;
	private GUIText m_Text;
	private GameObject m_TextureObj;
	
	void Start()
	{
		m_TextureObj = new GameObject("TextToTexture");
		m_TextureObj.AddComponent(typeof(GUITexture));
		
		if(transform.parent)
			m_TextureObj.transform.parent = transform.parent;
		
		m_TextureObj.transform.position = guiText.transform.position;
		
		m_Text = guiText;
		
		if(m_HideText)
		{
			guiText.enabled = false;
		}
	}

	void Update()
	{
		if(m_Text && m_Text.text != m_LastStringEval)
		{
			foreach(TextToTextureInfo infoCheck in m_TextToTextureList)
			{				
				int checkIndex = guiText.text.IndexOf(infoCheck.m_String);
				
				// found a sub-string
				if(checkIndex != -1)
				{
					char[] chars = guiText.text.ToCharArray();
					for(int i=0; i<chars.Length; ++i)
					{
						// Blanked with spaces rather than removed so the rest of the text keeps
						// its place; only the first occurrence is blanked.
						if(i>=checkIndex && i<checkIndex + infoCheck.m_String.Length)
							chars[i] = ' ';
					}
					
					m_Text.text = new string(chars);

					m_TextureObj.guiTexture.texture = infoCheck.m_Texture;
					m_TextureObj.guiTexture.pixelInset = infoCheck.m_PixelInset;
					
					// Only the first matching entry is applied; if none match, any texture from an
					// earlier match stays.
					break;
				}
			}
			// Storing the blanked text keeps it from being rescanned next frame.
			m_LastStringEval = m_Text.text;
		}
	}
}
