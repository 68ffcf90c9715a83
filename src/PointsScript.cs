/*
 * Holds a point value and the two transforms set as this trigger's victims, so callers can test
 * whether either of two transforms is one of them.
 */
using UnityEngine;

public class PointsScript : MonoBehaviour
{
	public int m_Value;
	
	Transform[] m_CollisionVictimList;	// The objects that activated this trigger.
	
	void Awake()
	{
		// Trigger reacts to two objects.
		m_CollisionVictimList = new Transform[2];
	}
	
	public bool IsVictim( Transform check1, Transform check2 )
	{
		foreach( Transform testvictim in m_CollisionVictimList )
		{
			// Matches if either argument equals either slot. Before SetCollisionVictims both slots
			// are null, so a null argument matches.
			if( testvictim == check1 || testvictim == check2 )
				return true;
		}
		return false;
	}
	
	public void SetCollisionVictims( Transform victim1, Transform victim2 )
	{
		m_CollisionVictimList[0] = victim1;
		m_CollisionVictimList[1] = victim2;
	}
}
