using System;
using System.Collections.Generic;

/// <summary>
/// The game's event bus for events without a value. Listeners are kept by event name across level loads;
/// a broadcast nobody listens to does nothing, and removing a listener that isn't there does nothing.
/// </summary>
public static class Messenger
{
	static Dictionary<string, Delegate> m_EventTable = new Dictionary<string, Delegate>();
	
	public static void AddListener( string eventType, Action handler )
	{
		AddTo( m_EventTable, eventType, handler );
	}
	
	public static void RemoveListener( string eventType, Action handler )
	{
		RemoveFrom( m_EventTable, eventType, handler );
	}
	
	public static void Broadcast( string eventType )
	{
		Action listeners = Listeners( m_EventTable, eventType ) as Action;
		if( listeners != null )
			listeners();
	}
	
	internal static void AddTo( Dictionary<string, Delegate> table, string eventType, Delegate handler )
	{
		table[eventType] = Delegate.Combine( Listeners( table, eventType ), handler );
	}
	
	internal static void RemoveFrom( Dictionary<string, Delegate> table, string eventType, Delegate handler )
	{
		table[eventType] = Delegate.Remove( Listeners( table, eventType ), handler );
	}
	
	internal static Delegate Listeners( Dictionary<string, Delegate> table, string eventType )
	{
		Delegate listeners;
		table.TryGetValue( eventType, out listeners );
		return listeners;
	}
}
