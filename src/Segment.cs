using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Segment {
	public Segment(Segment segPrev, PathMarker pmThis, PathMarker pmNext){
		pm0 = pmThis;
		pm1 = pmNext;
		m_SubSegments = new List<SubSegment>();
		var tThis = pmThis.transform;
		var p0 = tThis.position;
		var p1 = pmNext.transform.position;
		// Tangent length below is scaled from this straight-line distance, so a strongly curved
		// piece gets tangents sized to the chord, not to the arc.
		var fLength = Vector3.Distance(p0, p1);	//doesn't calculate the actual path, just the end-to-end distance
		var fLengthTangentMult = fLength * 1.1f;
		var vSplineTangentA = tThis.forward			* fLengthTangentMult;
		var vSplineTangentB = pmNext.transform.forward	* fLengthTangentMult;
		var arrSpline = new []{p0, vSplineTangentA, p1, vSplineTangentB};
		var qA = tThis.rotation;
		var qB = pmNext.transform.rotation;
		var fMaxRotPerStep = 2f;
		// Step count is the smaller of one step per 2 degrees of turn and one step per 5 units of
		// chord. Example: 30 degrees over 40 units gives min(15, 8) = 8 steps. Two markers with
		// identical rotation give 0 steps, so the increment below becomes infinite, the loop is
		// skipped and only the closing sub-piece is added.
		var nStepCount = Mathf.Ceil(Mathf.Min(Quaternion.Angle(qA, qB) / fMaxRotPerStep, fLength / 5f));
		// The 1.01 numerator keeps the last in-loop t below 1, leaving the final piece to the
		// explicit call after the loop.
		var fTIncrement = 1.01f / nStepCount;
		var vOld = p0;
		var qOld = qA;
		SubSegment subsegPrev = segPrev == null ? null : segPrev.lastSM;	//when building from scratch...segPrev == null
		for(var fT = fTIncrement; fT < 1f; fT += fTIncrement){
			var vNew = AIUtils.Spline(fT, arrSpline);
			var vNext = AIUtils.Spline(fT + 0.01f, arrSpline);
			var qNew = Quaternion.Slerp(qA, qB, fT);
			// Bends the slerped rotation so its forward axis follows the spline direction, sampled
			// 0.01 ahead of t. The bend is in world space, so it goes on the left.
			qNew = Quaternion.FromToRotation(qNew* Vector3.forward, (vNext - vNew).normalized) * qNew;

			subsegPrev = AddSub(subsegPrev, vOld, vNew, qOld, qNew);

			vOld = vNew;
			qOld = qNew;
		}
		//rounding errors probably leave us just short of t==1
		AddSub(subsegPrev, vOld, p1, qOld, qB);

		if(segPrev != null){
			// Cut the previous segment's tail link before adding this one as a branch, so moving
			// past the tail goes through Segment.nexts and PickNext.
			segPrev.lastSM.ClearNext();
			segPrev.nexts.Add(this);
		}
		nexts = new List<Segment>();
	}

	public float distanceStart { get { return firstSM.distance0; } }
	public float distanceEnd { get { return lastSM.distance1; } }
	public List<SubSegment> m_SubSegments {get; private set;}
	//List<Segment> types are implementations of PolyLists, to enable pooulation in Editor mode
	public List<Segment> nexts {get; private set;}
	public SubSegment firstSM { get; private set; }	//head
	public SubSegment lastSM { get; private set; }	//tail
	public PathMarker pm0 { get; private set; }
	public PathMarker pm1 { get; private set; }

	//Properties

	/*
	 *REFS:
	 *		_PathMarker.SetSection()
	 *
	 */
	public bool IsEnd { get { return nexts.Count == 0; }}

	//PRIVATE, STATIC
	//HELPERS
	private SubSegment AddSub( SubSegment subsegPrev, Vector3 v0, Vector3 v1, Quaternion q0, Quaternion q1 ){
		var sm = new SubSegment(this, subsegPrev, v0, v1, q0, q1);
		m_SubSegments.Add(sm);
		lastSM = sm;
		// Only the first sub-piece added becomes the head.
		firstSM = firstSM ?? sm;	//for readability;  will only set value once
		return sm;
	}


	/*
	 *EXTERN_REFS:
	 *		MechBase->Tether->_Tether.MoveTo()
	 *EXTERN_REF_INVERSES:
	 *		MechBase->Tether->_Tether.MoveTo()
	 */

	/*
	 *Called during Segment().MoveTo() In Tether, to determine
	 *availability and state of Segments.
	 *It Will call PathMarker.OnPathBranchReached to reset
	 *PathMarker nexts, giving a new state to this function.
	 */
	public Segment PickNext(Tether t){
		switch(nexts.Count){
		case 0: return null;
		case 1: return nexts[0];
		default:
			// Two or more branches: the section picks one and the list shrinks to that single
			// choice, so later calls return it without asking again.
			var segChoice = pm0.parentSection.PickNextSegment(this, t);
			//Reset Segments, so we can use it next time
			nexts = new List<Segment>{segChoice};
			return segChoice;
		}//end switch
	}//end Segment().PickNext()
}//end Segment()
