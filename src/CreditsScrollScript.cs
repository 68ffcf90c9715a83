/*
 * Scrolls every child that has a GUIText upward as a looping credits roll; other children are left
 * alone.
 */
using UnityEngine;

public class CreditsScrollScript : MonoBehaviour 
{
	public float m_ScrollRate = 2.5f;
	
	// Use this for initialization
	void Start () 
	{
		foreach(Transform child in transform)
		{
			if(child.guiText)
			{
				Vector3 newPos = child.transform.position;
				// Each line starts one screen height lower, so the roll begins below view.
				newPos.y -= 1f;
				child.transform.position = newPos;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		foreach(Transform child in transform)
		{
			if(child.guiText)
			{
				Vector3 newPos = child.transform.position;
				newPos.y += m_ScrollRate * Time.deltaTime;
				// Past 1.5 the line wraps to -0.5, two screen heights lower, so the list repeats.
				if(newPos.y > 1.5f)
				{
					newPos.y = -0.5f;
				}
				child.transform.position = newPos;
			}
		}
	}
}
