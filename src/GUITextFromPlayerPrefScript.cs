/*
 * Shows a stored preference as text in one of three modes: a string as stored, a time in seconds
 * counted down to zero as m:ss.cc, or an int counted up to its stored value, optionally as "n /
 * max". Counting can wait for a start event and then a delay. While it runs it can tally points
 * into another pref and jitter the text. It fires done events once when the count stops,
 * optionally disabling itself. Start picks the mode, SetStepCount sizes each step, and Update
 * dispatches to UpdateTimePref or UpdatePref.
 */
using UnityEngine;

public class GUITextFromPlayerPrefScript : MonoBehaviour
{
	private Vector3 m_DefaultPos;

	public string m_PlayerPref;
    public bool m_TimePref = false;
	public string m_OutOfMaxPref;

	private int m_CurrentInt = 0;
	private int m_DesiredInt = 0;
	public bool m_StringPref = true;

	private float m_StepCount;
	public float m_StepTime = 2f;

	private float m_MaxFloat;
	private float m_CurrentFloat;
	public string m_StartCountEvent;
	public float m_StartCountingTimer = 0.5f;
	private bool m_StartCounting = true;
	private bool m_CountDoneEventFired = false;
	public string m_CountDoneEvent;
	public string m_CountDoneStandardEvent;
	public bool m_DisableOnDone;
	public bool m_InitToCurrent = false;
	public string m_AddToPref;
	public int m_AddToScoreMult = 1;
	
	void Start()
	{
		m_DefaultPos = transform.position;
		
		m_CurrentInt = 0;

        if (m_TimePref)
        {
			// just seconds for now
            m_MaxFloat = m_CurrentFloat = CachedPlayerPrefs.GetFloat(m_PlayerPref, 0f);
        }
		else if(m_OutOfMaxPref != string.Empty)
		{
			// Shows "0 / max" until counting begins; the count itself still targets m_PlayerPref.
			guiText.text = "0 / " + CachedPlayerPrefs.GetInt(m_OutOfMaxPref, -1);
		}
        else if (!m_StringPref)
        {
			int curInt = CachedPlayerPrefs.GetInt(m_PlayerPref, -1);
			
			if(m_InitToCurrent)
				m_CurrentInt = curInt;
        }

		SetStepCount();

		if(m_AddToPref != string.Empty)
		{
			// Resets the tally pref so this run's additions start from zero.
			CachedPlayerPrefs.SetInt(m_AddToPref, 0);
		}
		
		if(m_StartCountEvent != string.Empty)
		{
			// With a start event set, counting is held until it arrives, and m_StartCountingTimer
			// then delays it further.
			m_StartCounting = false;
			Messenger<int>.AddListener(m_StartCountEvent, OnStartCounting);
		}
	}
	
	void SetStepCount()
	{
		float newStepCount = 0f;

        if (m_TimePref)
        {
            // Sized so the count takes about m_StepTime seconds if frames last fixedDeltaTime;
            // e.g. 0.02 * 500 / 2 = 5 per frame.
            newStepCount = Time.fixedDeltaTime * CachedPlayerPrefs.GetFloat(m_PlayerPref, 0f) / m_StepTime;
        }
        else if(m_OutOfMaxPref != string.Empty)
        {
            newStepCount = 1f;
        }
        else if (!m_StringPref)
        {
            newStepCount = Time.fixedDeltaTime * CachedPlayerPrefs.GetInt(m_PlayerPref, 0) / m_StepTime;
        }

		// Keeps the largest step seen, so the step never shrinks mid-count.
		if(newStepCount > m_StepCount)
			m_StepCount = newStepCount;
	}
	
	void OnDisable()
	{
		if(m_StartCountEvent != string.Empty)
		{
			Messenger<int>.RemoveListener(m_StartCountEvent, OnStartCounting);
		}
	}
	
	void OnStartCounting(int count)
	{
		m_StartCounting = true;
	}

	void UpdateTimePref()
	{
		if(m_StartCounting && m_StartCountingTimer <= 0f)
		{
			float prevCurrent = m_CurrentFloat;
	        m_CurrentFloat = Mathf.Max(m_CurrentFloat - m_StepCount, 0f);
	        if (m_AddToPref != string.Empty && m_MaxFloat > 0f)
	        {
				if(Application.loadedLevelName.IndexOf("BTC_WX") != -1)
				{
					// Adding the difference of two truncated running totals, instead of truncating
					// each step, adds exactly (int)(max*100) over the whole countdown with no
					// rounding drift.
					CachedPlayerPrefs.SetInt(m_AddToPref, CachedPlayerPrefs.GetInt(m_AddToPref, -1) + ((int)((m_MaxFloat - m_CurrentFloat) * 100f) - (int)((m_MaxFloat - prevCurrent) * 100f)));
				}
				else
				{
					// The score scale falls with the square of the start time, capped at 10000: 10
					// s with multiplier 1 gives 1000/100 = 10.
					float factor = Mathf.Min(10000f, 1000f/(m_MaxFloat*m_MaxFloat) * m_AddToScoreMult);
					CachedPlayerPrefs.SetInt(m_AddToPref, CachedPlayerPrefs.GetInt(m_AddToPref, -1) + ((int)((m_MaxFloat - m_CurrentFloat) * factor) - (int)((m_MaxFloat - prevCurrent) * factor)));	        
				}
			}
		}
		
		// 75.25 s gives 7525 hundredths, then 1 min, 15 s and 25, shown as "1:15.25".
		int curInt = (int)(m_CurrentFloat*100f);
		int mins = curInt / 6000;
		int secs = (curInt % 6000) / 100;
		int secDec = curInt % 100;

		guiText.text = string.Format("{0:0}:{1:00}.{2:00}", mins, secs, secDec);
		
		if(m_CurrentFloat <= 0f && !m_CountDoneEventFired && m_CountDoneEvent != string.Empty)
		{
			Messenger<int>.Broadcast(m_CountDoneEvent, (int)m_CurrentFloat);
				
			m_CountDoneEventFired = true;
			
			if(m_DisableOnDone)
			{
				enabled = false;
				transform.position = m_DefaultPos;
			}
		}
	}

	void UpdatePref()
	{
		int iMaxNum = CachedPlayerPrefs.GetInt(m_PlayerPref, -1);
		int prevCurrent = m_CurrentInt;
		// Steps at least 1 per frame and never past the stored value; if the pref is absent, the
		// -1 default sets the count to -1.
		m_CurrentInt = Mathf.Min(m_CurrentInt + Mathf.Max((int)m_StepCount, 1), iMaxNum);
		
        if (m_AddToPref != string.Empty)
        {
            CachedPlayerPrefs.SetInt(m_AddToPref, CachedPlayerPrefs.GetInt(m_AddToPref, -1) + ((m_CurrentInt - prevCurrent) * m_AddToScoreMult));
        }		
		
		guiText.text = string.Empty + m_CurrentInt;
		
		if(m_OutOfMaxPref != string.Empty)
		{
			guiText.text += " / " + CachedPlayerPrefs.GetInt(m_OutOfMaxPref, 0);
		}

        if (m_CountDoneEvent != string.Empty || m_CountDoneStandardEvent != string.Empty)
		{
			// A frame with no change means the count has stopped, so the done events fire one
			// frame after the target is reached, once until the value changes again.
			if(m_CurrentInt == prevCurrent)
			{
				if(!m_CountDoneEventFired)
				{
					if(m_CountDoneEvent != string.Empty)
						Messenger<int>.Broadcast(m_CountDoneEvent, m_CurrentInt);

					if(m_CountDoneStandardEvent != string.Empty)
                        Messenger.Broadcast(m_CountDoneStandardEvent);
						
					m_CountDoneEventFired = true;
					
					if(m_DisableOnDone)
					{
						enabled = false;
						transform.position = m_DefaultPos;
					}
				}
			}
			else
			{
				m_CountDoneEventFired = false;
				
				transform.position = m_DefaultPos;
				
				// While counting, the text sits at its rest position plus up to ±0.0125 of jitter
				// on each axis.
				transform.position += Vector3.up * (Random.value*0.025f - 0.0125f);
				transform.position += Vector3.right * (Random.value*0.025f - 0.0125f);
			}
		}
	}

    void Update()
    {
		if(!m_DisableOnDone)
		{
			// Eases the text back to rest at 1 unit per second; skipped with m_DisableOnDone,
			// which snaps it back instead.
			transform.position = Vector3.MoveTowards(transform.position, m_DefaultPos, 1f * Time.deltaTime);
		}

		SetStepCount();

		if(m_StartCounting)
		{
			m_StartCountingTimer = Mathf.Max(m_StartCountingTimer-Time.deltaTime, 0f);
		}

        // String mode wins here even if m_TimePref is set, and m_StringPref defaults to true.
        if (m_StringPref)
        {
            guiText.text = PlayerPrefs.GetString(m_PlayerPref, "Unknown");
        }
        else if (m_TimePref)
        {
			UpdateTimePref();
        }
        else if (m_StartCounting && m_StartCountingTimer <= 0f)
        {
			UpdatePref();
        }
    }
}
