using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves its object along m_pPath, such as the football in flight on a pass. It traces while it is
/// enabled and its path has points; TraceTime counts the seconds of the trace.
/// </summary>
public class AIPath : MonoBehaviour
{
	public PathData m_pPath;
	
	public float TraceTime { get; private set; }
	
	/// <summary>
	/// Ends the trace: the path is cleared, so the object stays where it is put.
	/// </summary>
	public void TraceStop()
	{
		m_pPath.m_Points.Clear();
		TraceTime = 0.0f;
	}
	
	private void FixedUpdate()
	{
		List<PathPoint> points = m_pPath.m_Points;
		if( points.Count == 0 ) return;
		
		TraceTime += Time.fixedDeltaTime;
		
		// Between the two points around the trace time; before the first or past the head the
		// object stays at that end.
		int i = 1;
		while( i < points.Count - 1 && points[i].m_fTime < TraceTime ) ++i;
		PathPoint p0 = points[i - 1];
		PathPoint p1 = points[i < points.Count ? i : i - 1];
		float t = p1.m_fTime > p0.m_fTime ? ( TraceTime - p0.m_fTime ) / ( p1.m_fTime - p0.m_fTime ) : 1.0f;
		transform.position = Vector3.Lerp( p0.m_vPos, p1.m_vPos, t );
	}
}
