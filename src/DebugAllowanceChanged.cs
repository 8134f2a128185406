/*
 * A GameEvent subclass that declares no fields and carries no data of its own.
 */
using UnityEngine;

public class DebugAllowanceChanged : GameEvent
{
	public DebugAllowanceChanged()
	{
	}
}
