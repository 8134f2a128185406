/*
 * A GameEvent subclass carrying one integer level, set once in its constructor.
 */
using UnityEngine;

public class MapRewardOpen : GameEvent
{
	public int m_CurLevel;
	
	public MapRewardOpen( int curLevel )
	{
		m_CurLevel = curLevel;
	}
}
