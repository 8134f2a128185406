/*
 * Events announcing a new base path tracker and a new runner object.
 */
using UnityEngine;

public class BaseTrackerSetEvent : GameEvent
{
	public PathTracker m_BasePathTracker;
}

public class RunnerSetEvent : GameEvent
{
	public GameObject m_Runner;
}
