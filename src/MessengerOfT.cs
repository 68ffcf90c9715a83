using System;
using System.Collections.Generic;

/// <summary>
/// The game's event bus for events that carry one value of type T, kept apart from the other types.
/// </summary>
public static class Messenger<T>
{
	static Dictionary<string, Delegate> m_EventTable = new Dictionary<string, Delegate>();
	
	public static void AddListener( string eventType, Action<T> handler )
	{
		Messenger.AddTo( m_EventTable, eventType, handler );
	}
	
	public static void RemoveListener( string eventType, Action<T> handler )
	{
		Messenger.RemoveFrom( m_EventTable, eventType, handler );
	}
	
	public static void Broadcast( string eventType, T arg )
	{
		Action<T> listeners = Messenger.Listeners( m_EventTable, eventType ) as Action<T>;
		if( listeners != null )
			listeners( arg );
	}
}
