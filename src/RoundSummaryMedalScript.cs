/*
 * On the round summary, polls the load manager every frame for the medal earned by this level's
 * saved total damage. When the index changes to one that has a texture, it swaps in that texture,
 * resets the scale and broadcasts a sound message. While the medal is shown, its scale eases
 * toward zero in x and y.
 */
using UnityEngine;

public class RoundSummaryMedalScript : MonoBehaviour
{
	public Texture[] m_MedalTexture;
	public float m_ScaleRate = 5f;
	
	/// <summary>
	/// -1 means no medal has been shown yet, so the first valid index always counts as a change.
	/// </summary>
	int m_MedalIndex = -1;
	LoadManagerScript m_LoadManager;
	
	void Start()
	{
		guiTexture.enabled = false;
		
		GameObject loadMan = GameObject.FindWithTag( "LoadManager" );
		if( loadMan )
		{
			m_LoadManager = loadMan.GetComponent<LoadManagerScript>();
		}
	}
	
	void Update()
	{
		if( guiTexture.enabled )
		{
			// Covers m_ScaleRate * deltaTime of the remaining scale each frame, which is about 8%
			// per frame at a rate of 5 and 60 fps.
			transform.localScale = Vector3.Lerp ( transform.localScale, new Vector3(0,0,1), m_ScaleRate * Time.deltaTime );
		}
	
		if( m_LoadManager )
		{
			int medalIndex = m_LoadManager.GetMedalIndex( Application.loadedLevelName, CachedPlayerPrefs.GetInt( "BTC_Pref_TotalCountDamage", 0 ) );
			if( medalIndex >= 0 &&
				m_MedalTexture.Length > medalIndex &&
				m_MedalIndex != medalIndex )
			{
				// Display medal.
				guiTexture.enabled = true;
				guiTexture.texture = m_MedalTexture[ medalIndex ];
				transform.localScale = new Vector3( 0.15f, 0.15f, 0 );
				
				m_MedalIndex = medalIndex;
				
				// Alert of new medal.
				Messenger<GameObject>.Broadcast( "fireballimpactsound", gameObject );
			}
		}
	}
}
