using UnityEngine;

/*Coordinate Systems
 *The tether is the zero point of the path.  Everything else is described by the tether.
 *    POS -> TETHER  == (-TETHER * POS)
 *
 *    TETHER > HIPHOP X/Y OFFSET
 *
 *    TETHER > LANES
 *
 *
 *
 * ALL THE IMPORTANT Parameters:
 *    From tether to Pos, Vector3s out of the LaneTracker:
 *    +    Position
            +    rotation
*/

public class Tether {
//constructor
	Tether(Tether BaseTether){
		// With no base tether, start at the head of the first segment of the first section.
		if(BaseTether == null){
			//on Start up, BaseTether will be null, as there is no prior
			//stored state to maintain in Lane() and in Position() caches
			subSegment = Section.first.pm0.segments[0].firstSM;
			distance = subSegment.distance0;
		} else {
			//may not always be in the BaseTether calculations; not expected to be, however, due to the way
			//rotations are referenced off of the BaseTether()'s ray
			subSegment = BaseTether.subSegment;	//for dealing with TETHER -> OFFSET -> TETHER chains
			lane = BaseTether.lane;						//for reference in jumping out
			distance = BaseTether.distance;
			pathTracker = BaseTether.pathTracker;								//for reference to obstacles, etc.
		}//end if/else
	}//end Tether()

	//each set of params will have a different convenience wrapper - this fact makes
	//the overloaded function signatures compatible ;)
	public Tether(Tether BaseTether, float fDistance, int nLane) : this (BaseTether) {
		lane = nLane;
		// Move takes a change, so the target distance is turned into an offset from the copied
		// distance.
		Move(fDistance - distance);
	}//end Tether()

	public Tether(Tether BaseTether, Vector3 vPos, int nLane) : this (BaseTether) {
		lane = nLane;
		MoveTo(vPos);
	}//end Tether()

//member fields
	public PathTracker pathTracker {get; private set;}
	public SubSegment subSegment {get; private set;}
	public float ratio {get; private set;}
	public float distance {get; private set;}
	public int lane {get; set;}
	public Vector3 position {get; private set;}
	public Quaternion rotation {get; private set;}
	public Quaternion rotationInv {get; private set;}

	//Inlines
/*
 *INLINE_REFS:
 *		MechBase->PathTracker->_PathTracker.SetTether()
 */
	public void SetPathTracker(PathTracker p){
		pathTracker = p;
	}

/*
 *EXTERN_REFS:
 *		MechBase->GameInput->DefaultGameInput->_DefaultGameInput.GetInput()
 *		MechBase->GameInput->BoostCamera->_BoostCamera.LateUpdate()
 *		MechBase->PathTracker->_PathTracker.FixedUpdate()
 *
 *INLINE_EXTERN_ALTS
 */
	public Vector3 InverseTransformPos(Vector3 vWorld){
		//Transform the world space coordinates into the relative tether frame
		return rotationInv * (vWorld - position);
	}

/*
 *REFS_EXTERN:
 *		Tether()
 */
	//Returns worldspace translattion between the ray and the tangentspace translation
	public Vector3 TetherToWorld(Vector2 vOffsetXY){
		return position + rotation * vOffsetXY;
	}//end Tether().TetherToWorld()


	//EXTERN_REFS:
	public Vector3 TetherToWorld(Vector2 vOffsetXY, int nLane){
		vOffsetXY.x += LaneToX(nLane);
		return TetherToWorld(vOffsetXY);
	}//end Tether().TetherToWorld()


/*
 *EXTERN_REFS:
 *		MechBase->PathTracker->_PathTracker.ProcessMsg()
 */
	public Vector3 TetherToWorldPhysics(Vector2 vOffsetXY, int nLane){
		var vRelLane = Vector3.right * (vOffsetXY.x + LaneToX(nLane));
		var vWorld = position + rotation * vRelLane;
		var vRayUp = rotation * Vector3.up;

		//NOTE: In cases of the Tether failure (projecting into aether) we may simply
		//want to implement a version of TetherToWorld() which *doesn't* apply the
		//raycast's result!
		RaycastHit hitinfo;
		// Ray runs one unit above to one unit below the lane point along the path's up axis; on a
		// hit the point snaps to the environment surface.
		if(Physics.Linecast(vWorld + vRayUp, vWorld - vRayUp, out hitinfo, MechanicBase.GetSettings.m_EnvLayerMask))
			vWorld = hitinfo.point;

		// The vertical offset is added after the snap, so it is measured from the ground hit.
		vWorld = vWorld + rotation * Vector3.up * vOffsetXY.y;
		return vWorld;
	}//end Tether().TetherToWorldPhysics()


/*
 *EXTERN_REFS:
 *    MechBase->Obstacle->_Obstacle.CreateObstaclePathTracker()
 *    MechBase->PathTracker->_PathTracker.PVWrapper()
 *
 */
	public Vector3? TetherToWorld(Vector3 vOffsetXYPosZ){
		// Works on a copy so this tether's position and sub-piece are left as they are; returns
		// null once the move runs off the path.
		var tTemp = new Tether(this);
		var fMove = vOffsetXYPosZ.z - distance;
		tTemp.Move(fMove);
		return tTemp.Valid ?
			tTemp.TetherToWorld((Vector2)vOffsetXYPosZ)	: (Vector3?)null;
	}//end Tether().TetherToWorld()

/*
 *EXTERN_REFS:
 *    MechBase->Obstcale->_Obstacle.CreateObstaclePathTracker()
 *    MechBase->PathTracker->_PathTracker.ProciessMsg();  (commented mostly)
 *
 */
	public Vector3? TetherToWorldPhysics(Vector3 vOffsetXYPosZ, int nLane){
		var tTemp = new Tether(this);
		tTemp.lane = nLane;
		var fMove = vOffsetXYPosZ.z - distance;
		tTemp.Move(fMove);
		return tTemp.Valid ?
			tTemp.TetherToWorldPhysics((Vector2)vOffsetXYPosZ, nLane)	: (Vector3?)null;
	}//end Tether().TetherToWorld()

/*
 *EXTERN_REFS:
 *		Tether->Tether():3
 * in line: 17; encompased by another function
 *
 *INLINE_EXTERN_ALTS:
 *		MechBase->PathTracker->_PathTracker.MeetTarget2_m()
 *
 */
    public float LaneToX(int nLane){
    	return LaneToX((float)nLane);
    }//end Tether().LaneToX()

/*
 *MajorRegion: Distance Decay via Curvature
 *
 *INLINE_REFS:
 *      Tether->Tether():3
 *
 *RELNOTES:
 *  This function is necessary because distance along the track
 *  curve decays in relation to use of the target metric of
 *  world coordinates, which will decay (bend) along a the
 *  curvature of a segment.
 *
 * TL;DR: Segment lengths are NOT decaying with the metric of
 *  the tether's distance calculation, so whenever this function
 *  is called, it must scale translation along a given direction
 *
 *REQD: move layout: ... TetherToTetherDistance, and do not call before Update not LateUpdate in the PathTracker
 */
	public float LaneToX(float fLane){
		// Lane width comes from the current sub-piece, so the same lane index can give different x
		// on different pieces.
		return MechanicBase.LaneToBaseOffset(fLane) * subSegment.laneWidth;
	}//end Tether().LaneToX

/*
 *INLINE_REFS:
 *		MechBase->Obstacles->_Obstacle.XToLane()
 *		Tether->SubSegment->_SubSegment.YOffset()
 *
 *		MechBase->PathTracker->_PathTracker.SetLane()
 *		Tether->Tether::XToLanef():2
 */
	public int XToLane(float fX){
		// Rounds to the nearest lane; x halfway between two lanes goes by Mathf.RoundToInt, which
		// rounds .5 to the even number.
		return Mathf.RoundToInt(MechanicBase.BaseOffsetToLane(XToLanef(fX)));
	}//end Tether().LaneToX

/*
 *INLINE_REFS.
 *		Tether->Tether()::XToLane():
 *		 	MechBase->PathTracker->_PathTracker.Lanef()
 */
	public float XToLanef(float fX){
		return fX / (subSegment.laneWidth);
	}//end Tether().XToLanef()


/*
 *EXTERN_REFS:
 *		MechBase->PathTracker->_PathTracker.IncLane()
 */
	public float QuantizeToLaneX(float fX){
		// Snaps x to the nearest multiple of the lane width. Example: width 2, x 2.9 gives 2.
		return Mathf.Round(fX / (subSegment.laneWidth)) * (subSegment.laneWidth);
	}//end Tether().QuantizeToLaneX()



/*
 * EXTERN_REFS:
 *		MechBase->MechanicBase->_MechanicBase.KillPets(Rect)
 * INLINE_REFS:
 *		ME->MechanicBase->_MechanicBaseUpdate()
 *PROPERTY:READONLY
 */
//PROPERTIES: Public
	public bool Valid {
		get{
			// Becomes false once a move steps past either end of the path; every move stops early
			// on that.
			return subSegment != null;
		}
	}


/*
 *EXTERN_REFS:
 *    MechBase->PathTracker->_PathTracker.MeetTarget2()
 *
 *RELNOTES:
 *	MoveTo is not compaibl
 */

	public void MoveTo(Vector3 vWorldPos){
		if(!Valid)
			return;

		// After one step back, a ratio above 1 no longer moves forward, so a point between two
		// pieces cannot make the loop bounce between them.
		var bStuckOnDisabledFork = false;
		for(;;){
			ratio = subSegment.Ratio(vWorldPos);

			if(ratio < 0){
				subSegment = subSegment.prev;
				if(subSegment == null)
					return;
				// Past the head of the path the tether turns invalid and position is not
				// recalculated.
				bStuckOnDisabledFork = true;	//fixes rollback; remember, this will convert from right -> left lane as well
			} else if(ratio > 1f && !bStuckOnDisabledFork){
				subSegment = subSegment.next(this);	//if stalled on a fork
					if(subSegment == null){
						return;
					}
				} else
					break;
			}

		//END: main	else branch

		Calc();
	}//end Tether().MoveTo()


/*
 *EXTERN_REFS:
 *    MechBase->MechanicBase->_Mechanic_base.ProceesMessages
 *    MechBase->Obstacle->_Obstacle.InitPathTracking()
 *    MechBase->PathTracker->_PathTracker.FixedUpdate()
 *    MechBase->PathTracking->_PathTracking.UpdateTracking()
 */

	/*
	 *NOTES: Important cases should ALREADY arive to the following conditions:
	 *	1.	If the given PridirectionYorityMap generator (See Segment.cs: PickNext() FUNCTION)
	 *		is being used to build out the path at first (non-lazy), THEN they
	 *		should first checked for SubSegment.expired.  This is because the
	 *		path choice is limited to, in this case, the current SubSegment.
	 *  2.	PathMarkers at forks should ALWAYS HAVE VALID instances
	 *
	 */
	public void Move(float fChange){
		if(!Valid)
			return;

		var fDistanceMove = distance + fChange;

		// Steps forward and then back until the target distance lies inside the sub-piece; running
		// off either end leaves the tether invalid.
		while(fDistanceMove > subSegment.distance1){
			subSegment = subSegment.next(this);
			if(subSegment == null)
				return;
		}

		while(fDistanceMove < subSegment.distance0){
			subSegment = subSegment.prev;
			if(subSegment == null)
				return;
		}

		// A target beyond the path ends with subSegment null, so position, rotation and distance
		// stay at their last values.
		ratio = Mathf.InverseLerp(subSegment.distance0, subSegment.distance1, fDistanceMove);
		Calc();
	}//end Tether.MoveForward()


	void Calc(){
		// Position lies along the sub-piece's straight ray; the curve is only approximated by the
		// pieces.
		position = subSegment.ray.GetPoint(ratio * subSegment.length);
		rotation = Quaternion.Slerp(subSegment.rot0, subSegment.rot1, ratio);
		rotationInv = Quaternion.Inverse(rotation);
		distance = Mathf.Lerp(subSegment.distance0, subSegment.distance1, ratio);
	}

	/*
	 *REFS_EXTERN:
	 *	 MechBase->?->_Segment.PickNext()
	 *
	 */
	public Segment FindBranchOrEnd(){
		var sgCheck = subSegment.segmentParent;

		// Follows single-successor links to the first segment that has zero or several successors.
		while(sgCheck.nexts.Count == 1)
			sgCheck = sgCheck.nexts[0];

		return sgCheck;
	}

}//end Tether()
