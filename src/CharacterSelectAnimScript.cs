/*
 * Shows one selectable character, grinning every frame while it is the current selection and
 * idling otherwise.
 */
using UnityEngine;

public class CharacterSelectAnimScript : MonoBehaviour {
	tk2dAnimatedSprite
		m_AnimSprite;
	public
	GameObject
		m_Placeholder;
	public
	string
		m_NameOverride = "Burny";
	bool
		m_Selected;
	
	// Use this for initialization
	void Start () {
		BabyZillaLoadScript.SwapMesh( transform, m_Placeholder, m_NameOverride );
		m_AnimSprite = transform.GetComponentInChildren<tk2dAnimatedSprite>();
		if( m_AnimSprite )
		{
			m_AnimSprite.Play("ZillaIdle");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// The check runs each frame, so a selection change made elsewhere updates every slot
		// without a message.
		if( BabyZillaLoadScript.GetName() == m_NameOverride )
		{
			m_AnimSprite.Play("ZillaGrin");
		}
		else
		{
			m_AnimSprite.Play("ZillaIdle");
		}
	}
}
