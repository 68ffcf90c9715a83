/*
 * At start, scales a GUITexture's pixel inset, both size and offset, so it covers the whole
 * screen.
 */
using UnityEngine;

public class GUITextureScaleToFit : MonoBehaviour
{
	private Rect m_NewPixelInset;
	
	void CalculateSize()
	{
		m_NewPixelInset = guiTexture.pixelInset;
	
		float xScale = Screen.width/m_NewPixelInset.width;
		float yScale = Screen.height/m_NewPixelInset.height;
		
		// Taking the larger scale covers both axes and crops the other: 512x256 on 1024x768 gives
		// scales 2 and 3, so 1536x768.
		float newScale = Mathf.Max(xScale, yScale);
		
		int width = (int)(guiTexture.pixelInset.width * newScale);
		int height = (int)(guiTexture.pixelInset.height * newScale);
		int newX = (int)(guiTexture.pixelInset.x * newScale);
		int newY = (int)(guiTexture.pixelInset.y * newScale);
		
		m_NewPixelInset = new Rect(newX, newY, width, height);
	}
	
	void Start()
	{
		CalculateSize();
		guiTexture.pixelInset = m_NewPixelInset;
	}
}
