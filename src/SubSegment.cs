/*
 * Represents one straight piece of a path, linked to its predecessor, with a rotation at each end.
 * Its start distance continues from the previous piece. next prefers the direct successor;
 * otherwise it asks the parent segment to pick a branch for the tether and returns that branch's
 * first piece, or null.
 */
using UnityEngine;

// Meant to develop as linked list
public class SubSegment
{
	public SubSegment( Segment branch, SubSegment smPrev, Vector3 v0, Vector3 v1, Quaternion q0, Quaternion q1 )
	{
		if( smPrev != null )
		{
			smPrev.singularNext = this;
			// Without a predecessor, distance0 stays 0.
			distance0 = smPrev.distance1;
		}
		
		segmentParent = branch;
		prev = smPrev;
		
		Vector3 seg = v1 - v0;
		length = seg.magnitude;
		ray = new Ray( v0, seg / length );
		
		rot0 = q0;
		rot1 = q1;
	}
	
	public float distance0{ get; private set; }
	public float distance1{ get { return distance0 + length; } }
	public float length{ get; private set; }
	public Ray ray{ get; private set; }
	public Quaternion rot0{ get; private set; }
	public Quaternion rot1{ get; private set; }
	
	public Segment segmentParent{ get; private set; }
	public SubSegment prev{ get; private set; }
	public SubSegment singularNext{ get; private set; }
	
    public float laneWidth{ get { return segmentParent.pm0.m_LaneWidth; } }

    
    public SubSegment next( Tether t ){
        if( singularNext != null )
		{
			return singularNext;	// Takes priority
		}
		
		Segment branch = segmentParent.PickNext( t );
		if( branch == null ) return null;
		
		return branch.firstSM; 
	}
	
	public void ClearPrev()
	{
		prev = null;
	}
	public void ClearNext()
	{
		singularNext = null;
	}
	
	// Returns the ratio along the sub-segment of the closest point to the designated position
	public float Ratio( Vector3 vWorldPos )
	{
		// Projects onto the direction and divides by length, so the ratio is unclamped; e.g.
		// length 4 with the point 6 along gives 1.5.
		return Vector3.Dot( ray.direction, vWorldPos - ray.origin ) / length;
	}
	
	public float RatioToDistance( float fRatio )
	{
		// Example: distance0 10, length 4, ratio 0.5 gives 12.
		return distance0 + length * fRatio;
	}
	
	public float DistanceToRatio( float fDistance )
	{
		return AIUtils.Ratio( fDistance, distance0, distance0 + length );
	}
}
