/*
 * Sets the title to the success string when the saved round result is 1, and to the failure string
 * otherwise.
 */
using UnityEngine;

public class RoundSummaryTitleScript : MonoBehaviour
{
	public string m_SuccessString = "BURNINATION!";
	public string m_FailString = "FAILURE!";
	
	void Start()
	{
		if( PlayerPrefs.GetInt( "BTC_Pref_RoundResult" ) == 1 )
		{
			guiText.text = m_SuccessString;
		}
		else
		{
			guiText.text = m_FailString;
		}
	}
}
