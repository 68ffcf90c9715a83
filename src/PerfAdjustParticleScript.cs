/*
 * Drops this particle emitter's emission to 1 while the PerformanceManager reports an FPS below
 * m_MinFPS, and restores the values captured at start otherwise. It rechecks every 0.5 to 1.5
 * seconds and disables itself if there is no emitter.
 */
using UnityEngine;

public class PerfAdjustParticleScript : MonoBehaviour {
	
	public float m_MinFPS = 30f;
	
	private float m_DefaultMinEmission = 0f;
	private float m_DefaultMaxEmission = 0f;
	
	private PerformanceManagerScript m_PerfManager = null;
	
	void Start () {
	
		GameObject managerObject = GameObject.FindWithTag("PerformanceManager");
		
		if (managerObject)
		{
			m_PerfManager = managerObject.GetComponent<PerformanceManagerScript>();
		}
		
		if (particleEmitter)
		{
			m_DefaultMinEmission = particleEmitter.minEmission;
			m_DefaultMaxEmission = particleEmitter.maxEmission;
			
			AdjustEmitter();
		}
		else 
		{
			enabled = false;		
		}
	}
	
	void AdjustEmitter()
	{
		// Emitters whose current minimum or maximum is below 1 are left alone; a throttled
		// emitter, at exactly 1, still passes.
		if (particleEmitter && particleEmitter.minEmission >= 1f && particleEmitter.maxEmission >= 1f && m_PerfManager)
		{
			if (m_PerfManager.GetFPS() < m_MinFPS)
			{
				particleEmitter.minEmission = 1f;
				particleEmitter.maxEmission = 1f;
			}
			else
			{
				particleEmitter.minEmission = m_DefaultMinEmission;
				particleEmitter.maxEmission = m_DefaultMaxEmission;
			}
		}
		
		// Rescheduled even when nothing was changed, so polling continues; the random part spreads
		// the checks of many emitters.
		Invoke("AdjustEmitter",0.5f + Random.value);
	}
}
