using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The round's statistics, held in memory for the run. A key not held yet reads the value PlayerPrefs has
/// for it, else the default.
/// </summary>
public static class CachedPlayerPrefs
{
	static Dictionary<string, int> m_IntValues = new Dictionary<string, int>();
	static Dictionary<string, float> m_FloatValues = new Dictionary<string, float>();
	
	public static int GetInt( string key, int defaultValue )
	{
		int value;
		return m_IntValues.TryGetValue( key, out value ) ? value : PlayerPrefs.GetInt( key, defaultValue );
	}
	
	public static void SetInt( string key, int value )
	{
		m_IntValues[key] = value;
	}
	
	public static float GetFloat( string key, float defaultValue )
	{
		float value;
		return m_FloatValues.TryGetValue( key, out value ) ? value : PlayerPrefs.GetFloat( key, defaultValue );
	}
	
	public static void SetFloat( string key, float value )
	{
		m_FloatValues[key] = value;
	}
}
