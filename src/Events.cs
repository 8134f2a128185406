/*
 * Defines event types passed between components. ScoreRequestEvent's points are read back by the
 * raiser after Raise, so a listener fills them in. Update events carry points and HUD events carry
 * text.
 */
#region State Event Entities
public class RestartGameEvent : GameEvent
{
	
}
#endregion

#region Score Event Entities
public class ScoreResetEvent : GameEvent
{
	
}

public class ScoreRequestEvent : GameEvent
{
	public int m_nPoints;
}

public class ScoreUpdateEvent : GameEvent
{
	public int m_nPoints;
	
	public ScoreUpdateEvent( int nPoints )
	{
		m_nPoints = nPoints;
	}
}

public class HUDMessageEvent : GameEvent
{
	public string m_sMsg;
	
	public HUDMessageEvent( string sMsg )
	{
		m_sMsg = sMsg;
	}
}
#endregion
