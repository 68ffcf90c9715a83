/*
 * Totals damage from "score" messages and counts the on-screen figure toward that total by at most
 * 500 per frame. At round end it hides the text and its children.
 */
using UnityEngine;

public class ScoreScript : MonoBehaviour
{
	private int m_Score = 0;		// The player's score.
	/// <summary>
	/// -1 differs from the starting total of 0, so the first Update shows the text with 0.
	/// </summary>
	private int m_CurrentScore = -1;
	
	public string m_AppendText = "Damage: ";
	
	void Start()
	{
		guiText.enabled = false;
		guiText.text = "DAMAGE: 0";
		
		Messenger<int>.AddListener( "score", OnUpdateScore );
		Messenger<bool>.AddListener( "roundend", OnRoundEnd );
	}
	
	void OnDisable()
	{
		Messenger<int>.RemoveListener( "score", OnUpdateScore );
		Messenger<bool>.RemoveListener( "roundend", OnRoundEnd );
	}
	
	public int GetTotalScore()
	{
		return m_Score;
	}
	
	public void OnUpdateScore( int addScore )
	{
		m_Score += addScore;
	}
	
	void OnRoundEnd( bool success )
	{
		guiText.enabled = false;
		foreach( Transform child in this.transform )
		{
			if( child.guiText )
				child.guiText.enabled = false;
			if( child.guiTexture )
				child.guiTexture.enabled = false;
		}
	}
	
	void Update()
	{
		if( m_CurrentScore != m_Score )
		{
			// Climbs by at most 500 per frame and never passes the total. For example, a total of
			// 1200 shows 500, 1000 and then 1200. If the total falls below the shown value, the
			// figure drops straight to it.
			m_CurrentScore = Mathf.Min( m_CurrentScore + 500, m_Score );
			guiText.enabled = true;
			guiText.text = m_AppendText + m_CurrentScore;
		}
	}
}
