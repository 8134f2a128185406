using System;
using System.Collections.Generic;

/// <summary>
/// Keeps listeners by event type. Raise calls the listeners of the event's own type in the order
/// they were added; a listener may add or remove listeners while it runs.
/// </summary>
public static class EventSystem
{
	private class Listener
	{
		public Delegate m_Key;
		public Action< GameEvent > m_Call;
	}
	
	private static Dictionary< Type, List< Listener > > m_Listeners = new Dictionary< Type, List< Listener > >();
	
	public static void AddListener< T >( Action< T > listener ) where T : GameEvent
	{
		List< Listener > list;
		if( !m_Listeners.TryGetValue( typeof( T ), out list ) )
		{
			list = new List< Listener >();
			m_Listeners.Add( typeof( T ), list );
		}
		list.Add( new Listener{ m_Key = listener, m_Call = e => listener( (T)e ) } );
	}
	
	public static void RemoveListener< T >( Action< T > listener ) where T : GameEvent
	{
		List< Listener > list;
		// Delegates to the same method of the same object are equal, so a new one finds the old.
		if( m_Listeners.TryGetValue( typeof( T ), out list ) )
			list.Remove( list.Find( l => l.m_Key.Equals( listener ) ) );
	}
	
	public static void Raise( GameEvent e )
	{
		List< Listener > list;
		if( !m_Listeners.TryGetValue( e.GetType(), out list ) ) return;
		
		// Runs over a copy, so listeners added or removed meanwhile count from the next raise.
		foreach( Listener l in list.ToArray() )
			l.m_Call( e );
	}
}
