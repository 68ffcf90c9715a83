/*
 * Plays the attached AudioSource once on spawn with optionally randomized volume and pitch, and
 * destroys one-shot sounds after they finish.
 */
using UnityEngine;
using System;

public class GameSoundScript : MonoBehaviour
{
	public
bool
	m_Randomize = true;
	public
float
	m_MinVolumeRange = 1.0f,
	m_MaxVolumeRange = 1.0f;
	public
float
	m_MinPitchRange = 1.0f,
	m_MaxPitchRange = 1.0f;
	
	void Start()
	{
		if( m_Randomize )
		{
			audio.volume = UnityEngine.Random.Range( m_MinVolumeRange, m_MaxVolumeRange );
			audio.pitch = UnityEngine.Random.Range( m_MinPitchRange, m_MaxPitchRange );
		}
		
		if( !audio.loop )
			InvokeRepeating( "DestroySound", audio.clip.length * Time.timeScale, 1.0f );
		audio.Play();
	}
	
	void DestroySound()
	{
		if( audio && !audio.isPlaying )
		{
			Destroy( gameObject );
		}
	}
	
	void OnApplicationPause( bool pause )
	{
		// Runs on both pause and resume, so a one-shot sound is stopped and then removed by the
		// next poll.
		audio.Stop();
	}
}
