/*
 * Plays game sound effects in response to messages and survives scene loads. Start reads the
 * on/off setting, builds per-character breathe and launch sound templates, and subscribes the
 * handlers. Plain clips go through PlaySound, which either plays on this object's own audio source
 * or spawns a positioned sound object. The character templates go through PlaySoundPrefab, which
 * clones them at the source and activates the clone. Templates are destroyed on the "loadlevel"
 * message and rebuilt once the new level has loaded, so they follow the currently stored
 * character.
 */
using UnityEngine;

public class SoundManagerScript : MonoBehaviour 
{
	public Transform m_GameSoundPrefab;
	
	private GameObject m_BreatheSoundRes;
	private GameObject m_FireballLaunchSoundRes;

	/// <summary>
	/// Time before which the close-enemy sound is suppressed; set from the enemy distance in
	/// OnCloseEnemySound.
	/// </summary>
	private float m_NextCloseEnemySoundTime;
	public AudioClip m_CloseEnemySound;

	private float m_LastWhineSoundTime;
	public AudioClip m_WhineSound;
	
	public AudioClip m_EatSound;
	public AudioClip[] m_BreakSoundList;
	public AudioClip[] m_FireballImpactSoundList;
	public AudioClip[] m_ImpactSoundList;
	public AudioClip[] m_ShieldImpactSoundList;
	public AudioClip[] m_ShieldDownSoundList;
	public AudioClip m_ButtonClickSound;

	/// <summary>
	/// Mirrors the sounds preference; both play helpers do nothing while it is false.
	/// </summary>
	private bool m_CanPlaySounds;

	// Use this for initialization
	void Start ()
	{
		//DDOL.
		DontDestroyOnLoad(transform.gameObject);
		//options changed
		Messenger.AddListener("optioncycleBTC_Pref_Sounds", OnOptionChanged);
		// Called once here so the flag reflects the saved setting before any option-change message
		// arrives.
		OnOptionChanged();
		//load level callback
        Messenger<string>.AddListener("loadlevel", OnLoadLevel);
		//Init res
		InitResources();

		//button click
		Messenger.AddListener("buttonclicksound", OnButtonClick);
		//scene messages.
		Messenger<GameObject>.AddListener ("launcher launch", OnFireballLaunchSound);
		Messenger<GameObject>.AddListener ("fireballimpactsound", OnFireballImpactSound);
		Messenger<GameObject>.AddListener ("impactsound", OnImpactSound);
		Messenger<GameObject>.AddListener ("shieldimpactsound", OnShieldImpactSound);
		Messenger<GameObject>.AddListener ("shielddownsound", OnShieldDownSound);
		Messenger<GameObject>.AddListener ("breaksound", OnBreakSound);
		Messenger<GameObject>.AddListener ("breathesound", OnBreatheSound);
		Messenger<GameObject>.AddListener ("eatsound", OnEatSound);
		Messenger<float>.AddListener("enemy close", OnCloseEnemySound);
	}

	//on option changed
	void OnOptionChanged ()
	{
		m_CanPlaySounds = (PlayerPrefs.GetString("BTC_Pref_Sounds", "On") == "On");
	}

	void OnLoadLevel (string levelName)
	{
		if(m_BreatheSoundRes) { GameObject.Destroy(m_BreatheSoundRes); }
		if(m_FireballLaunchSoundRes) { GameObject.Destroy(m_FireballLaunchSoundRes); }
	}

	//init res
	void InitResources ()
	{
		// Menu scenes get no templates, so the breathe and launch handlers stay silent there.
		if(Application.loadedLevelName.IndexOf("BTC_Menu") == -1)
		{
			string name = BabyZillaLoadScript.GetName();
			m_BreatheSoundRes = (GameObject)GameObject.Instantiate(Resources.Load("Zilla" + name + "BreatheSoundPrefab", typeof(GameObject)));
			// Templates are kept inactive; only the clones made by PlaySoundPrefab are switched
			// on.
			m_BreatheSoundRes.SetActive(false);
			m_FireballLaunchSoundRes = (GameObject)GameObject.Instantiate(Resources.Load("Zilla" + name + "FireballLaunchSoundPrefab", typeof(GameObject)));
			m_FireballLaunchSoundRes.SetActive(false);
		}
	}

	//play sound
	void PlaySound (AudioClip sound, GameObject sourceObject = null)
	{
		if(m_CanPlaySounds && sound) 
		{
			// With a source, a copy of the game sound prefab is placed at the source position and
			// given the clip; this method does not call Play on it. Without a source, the clip
			// plays once on this object's own audio source.
			if(sourceObject)
			{
				//create sound prefab
				Transform tz = (Transform)GameObject.Instantiate(m_GameSoundPrefab, sourceObject.transform.position, Quaternion.identity);
				// Appending the clip name makes each spawned sound object identifiable in the
				// hierarchy.
				tz.name = tz.name + " " + sound.name;
				
				//assign sound
				if(tz.audio) { tz.audio.clip = sound; }
 			}
			else
			{ audio.PlayOneShot(sound); }
		}
	}

	//play sound prefab
	void PlaySoundPrefab (Transform soundPrefab, GameObject sourceObject)
	{
		if(m_CanPlaySounds && soundPrefab && sourceObject) 
		{
			//create sound prefab with params and activate it
			Transform tz = (Transform)GameObject.Instantiate(soundPrefab, sourceObject.transform.position, Quaternion.identity);
			tz.gameObject.SetActive(true);
		}
	}
	
	//play button sound
	void OnButtonClick ()
	{
		PlaySound(m_ButtonClickSound);
	}

	//launcher launch
	void OnFireballLaunchSound (GameObject sourceObject)
	{
		if(m_FireballLaunchSoundRes)
		{ PlaySoundPrefab(m_FireballLaunchSoundRes.transform, sourceObject); }
	}
	
	//fireball impact
	void OnFireballImpactSound (GameObject sourceObject)
	{
		// Each list handler picks a random clip; the length check keeps Random.Range(0, 0) from
		// indexing an empty array.
		if(m_FireballImpactSoundList.Length > 0)
		{ PlaySound(m_FireballImpactSoundList[Random.Range(0, m_FireballImpactSoundList.Length)], sourceObject); }
	}
	
	//general impact
	void OnImpactSound (GameObject sourceObject)
	{
		if(m_ImpactSoundList.Length > 0)
		{ PlaySound(m_ImpactSoundList[Random.Range(0, m_ImpactSoundList.Length)], sourceObject); }
	}
	
	//shield collision
	void OnShieldImpactSound (GameObject sourceObject)
	{
		if(m_ShieldImpactSoundList.Length > 0)
		{ PlaySound(m_ShieldImpactSoundList[Random.Range(0, m_ShieldImpactSoundList.Length)], sourceObject); }
	}

	//shield down
	void OnShieldDownSound (GameObject sourceObject)
	{
		if(m_ShieldDownSoundList.Length > 0)
		{ PlaySound(m_ShieldDownSoundList[Random.Range(0, m_ShieldDownSoundList.Length)], sourceObject); }
	}
	
	//break
	void OnBreakSound (GameObject sourceObject)
	{
		if(m_BreakSoundList.Length > 0)
		{ PlaySound(m_BreakSoundList[Random.Range(0, m_BreakSoundList.Length)], sourceObject); }
	}
	
	//breathe
	void OnBreatheSound (GameObject sourceObject)
	{
		if(m_BreatheSoundRes)
		{ PlaySoundPrefab(m_BreatheSoundRes.transform, sourceObject); }
	}
	
	//eat
	void OnEatSound (GameObject sourceObject)
	{
		PlaySound(m_EatSound, sourceObject);
	}

	//close enemy
	void OnCloseEnemySound (float dist)
	{
		if(m_NextCloseEnemySoundTime < Time.time)
		{
			PlaySound(m_CloseEnemySound);
			// Closer enemies repeat sooner: a distance of 20 gives 20/8 = 2.5 s, while a distance
			// of 2 gives 0.25 s, raised to the 0.5 s floor.
			m_NextCloseEnemySoundTime = Time.time + Mathf.Max(0.5f, dist/8.0f);
		}
		else 
		if(m_LastWhineSoundTime < Time.time)
		{
			// Reached only while the close-enemy sound is cooling down, and then at most once
			// every 5 to 10 s.
			PlaySound(m_WhineSound);
			m_LastWhineSoundTime = Time.time + Random.Range(5.0f, 10.0f);
		}
	}

	//when application goes passive/away
	void OnApplicationPause(bool isPaused)
	{
		// Only this object's audio source is stopped; spawned sound objects are not touched.
		if(isPaused)
		{ audio.Stop(); }
	}
	
	//when application goes away
	void OnApplicationQuit()
	{ audio.Stop(); }
	
	//when level was loaded
	void OnLevelWasLoaded(int levelIndex)
	{
		InitResources();
	}
}
