using UnityEngine;
using System.Collections.Generic;

/* Shifts lanes on instantiation

	R/L lane-shift diagram:
	target pos -> path tracker lerps pos -> pos distance past checkpoints -> trigger checkpoints on ->
	-> checkpoints identify enemies to destroy/shift lanes -> pickups, obstacles, tutorials.
*/

[System.Serializable]
public class PathTrackerState {
	public Vector3 m_Rotation;		//smooth rotation using Quaternion.RotateTowards
	public float m_PathAlignStrength;
	public float m_VelAlignStrength;
	public Vector3 m_MaxAcc;
	public Vector3 m_MaxVel;
	public Vector3 m_Target;
	/// <summary>
	/// Distance behind the base tracker, in path units, after which the object is destroyed.
	/// </summary>
	public float m_DestroyBehind = 5f;
}//end PathTrackerState()



public class PathTrackerInternalState : PathTrackerState {
	public Quaternion m_qLocalRot;
	public Rigidbody m_rb;
	public Animator m_Animator;
	public Tether m_Tether;					//these should be inherited by our new class
	public Vector3 m_vPos;
	public Vector3 m_vLinearVel;

	public Vector3 m_vPathFrameTarget;
	public float m_fStopAcc;
	/// <summary>
	/// Keyed by path distance; sorting lets processing stop at the first key past the tether.
	/// </summary>
	public SortedDictionary<float, PathTracker.PathPointCrossed> m_PathPointCallbacks = new SortedDictionary<float, PathTracker.PathPointCrossed>();

	public float m_fAnimatorYBase;
	public bool m_bAnimatorYHeight;

	// PRIVATES: PUBLIC HELPERS
	public PathTrackerInternalState(PathTrackerState s){
		Copy(s);
	}//end PathTrackerInternalState();

	public void Copy(PathTrackerState s){
		m_DestroyBehind = s.m_DestroyBehind;
		m_Rotation = s.m_Rotation;
		m_PathAlignStrength = s.m_PathAlignStrength;
		m_VelAlignStrength = s.m_VelAlignStrength;
		m_MaxAcc = s.m_MaxAcc;
		m_MaxVel = s.m_MaxVel;
		m_Target = s.m_Target;
		m_qLocalRot = Quaternion.Euler (m_Rotation);
	}//end PathTrackerInternalState.Copy()

    //called in: PathTracker.OnDestroy()
	public void Kill(){
		// Drops the callback table so callbacks from an earlier enable are not run again.
		m_PathPointCallbacks = null;
	}//end PathTrackerState().Kill()
}//end PathTrackerInternalState()




//Public
public class PathTracker : MonoBehaviour {
//PROPERTIES: Serialized Member
	public PathTrackerState m_InitialState;


//PROPERTIES: Private
	private PathTrackerInternalState m_State;
	private delegate void delFixedUpdate( float fdt );
	private delFixedUpdate m_FixedUpdate;

	private delegate Vector3 delPosition();
	private delPosition m_Position;

	private delegate Vector3 delLinearVel();
	private delLinearVel m_LinearVel;

	public delegate void PathPointCrossed();






	private Vector3 m_vRBMaxAcc = Vector3.one * 50;
	private Vector3 m_vRBMaxVel = Vector3.one * 50;

	//PROPERTIES: Private, Static
	static readonly int m_APfYHeight = Animator.StringToHash("YHeight");		//using readonly instead of const indicates that we only have to find this value once on script start, no recalculations are needed


	/*Properties: Public
	*
	*/
	public Tether tether {
		get { return m_State.m_Tether; }
		private set { m_State.m_Tether = value; }
	}//end tether

	public Vector3 TetherPos {
		get { return m_State.m_Tether.position; }
	}//end TetherPos

	public Quaternion TetherRot {
		get { return m_State.m_Tether.rotation; }
	}//end TetherRot

	public Quaternion TetherRotInv {
		get { return m_State.m_Tether.rotationInv; }
	}//end TetherRotInv
	public float TetherDistance {
		get { return m_State.m_Tether.distance; }
	}//end TetherDistance

	public Vector3 Pos {
		get { return m_State.m_vPos; }
		private set { m_State.m_vPos = value; }
	}//end Pos

	public Vector3 LinearVel {
		get { return m_State.m_vLinearVel; }
		private set { m_State.m_vLinearVel = value; }
	}//end LinearVel

	public float LinearVelMaxX { get { return m_State.m_MaxVel.x; } set { m_State.m_MaxVel.x = value; } }
	public float LinearVelMaxY { get { return m_State.m_MaxVel.y; } set { m_State.m_MaxVel.y = value; } }
	public float LinearVelMaxZ { get { return m_State.m_MaxVel.z; } set { m_State.m_MaxVel.z = value; } }
	public float LinearAccMaxX {	get { return m_State.m_MaxAcc.x; }	set { m_State.m_MaxAcc.x = value; } }
	public float LinearAccMaxY {	get { return m_State.m_MaxAcc.y; }	set { m_State.m_MaxAcc.y = value; } }
	public float LinearAccMaxZ {	get { return m_State.m_MaxAcc.z; }	set { m_State.m_MaxAcc.z = value; } }

	public Vector3 LocalTarget {
		get { return m_State.m_Target - m_State.m_vPos; }
		set { m_State.m_Target = m_State.m_vPos + value; }
	}//end LocalTarget

	public float LocalTargetX {
		get { return LocalTarget.x; }
		set { m_State.m_Target.x = m_State.m_vPos.x + value; }
	}//end LocalTargetX

	public float LocalTargetY {
		get { return LocalTarget.y; }
		set { m_State.m_Target.y = m_State.m_vPos.y + value; }
	}//end LocalTargetY

	public float LocalTargetZ {
		get { return LocalTarget.z; }
		set { m_State.m_Target.z = TetherDistance + value; }
	}//end LocalTargetZ

	public Vector3 Target {
		get { return m_State.m_Target; }
		set { m_State.m_Target = value; }
	}//end Target

	public float TargetX {
		get { return m_State.m_Target.x; }
		set { m_State.m_Target.x = value; }
	}//end TargetX

	public float TargetY {
		get { return m_State.m_Target.y; }
		set { m_State.m_Target.y = value; }
	}//end TargetY

	public Vector3 MeetTarget {
		set { Target = value; }
	}//end MeetTarget

	public float RelBaseZ {
		get { return TetherDistance - MechanicBase.Get.BasePathTracker.TetherDistance; }
	}//end RelBaseZ

	public Rigidbody RB { get { return m_State.m_rb; }}

	public float StopAcc {
		get { return m_State.m_fStopAcc; }
		set { m_State.m_fStopAcc = value; }
	}//end StopAcc

	public float DestroyBehind {
		get { return m_State.m_DestroyBehind; }
		set { m_State.m_DestroyBehind  = value; }
	}//end DestroyBehind


/*
 *NOTE:
 *   should see maximum of two PathTrackers in a given layout, the robot and Perry,
 *   each aiming to destroy/capture the other.  Would be cool if he... fell over and went unconcious.
 *   Or if Robot was avoiding fire, etc.
 *
 */

	// Use this for initialization
	protected virtual void Awake(){
	}//end PathTracker.Awake()



	//CHECK: m_Object and m_State may not be copying over or overriding properly
	//ALT: If we want to maintain these instances (for higher granularity)
	//	OR, consolidate MonoBehaviors and only maintian higher
	//CHECK: MonoBehaviour.OnLevelWasLoaded()

	protected virtual void OnEnable(){
		if(m_State != null)
			m_State.Kill();

		// Each enable rebuilds the state from the inspector values, discarding targets, speeds and
		// callbacks added at runtime.
		m_State = new PathTrackerInternalState(m_InitialState);

		// SetupRB may register the collists with the rigid body in this state!
		var bSwitched = SetupRB();

		// Only a non-kinematic body has its velocities cleared; RB is never null here because a
		// missing body gives true.
		if(!bSwitched){
			RB.velocity = Vector3.zero;
			RB.angularVelocity = Vector3.zero;
		}
	}//end PathTracker.OnEnable()



	void Start(){
		SetTether();
		m_State.m_Animator = GetComponent<Animator>();
	}//end PathTracker.Start()



	/* Procedure for helping destructables when a given
	 * pathchecker on a given sim object changes its rigid body
	 * state:
	 *	Simulate State Machine Behaviors
	 *  - Based off of these suppurt routines, we can change variables as StateMachineBehaviors
	 *    in Animator
	 *  0) DBFixedUpdate -> demoted to DrpBuilder.Update, and check still Active vs. IgnoreBehaviors - dbobj bool
	 *  1) Hit interaction should be instantiated only on death, push the bool in the
	 *     SimulateRBStateBehaviors enter state
	 *	2) Feed TargetY into animator
	 *	3) Parent interaction child into pathtracker object, after finding pathtracker
	 *		in parent chain...or only allow Roof tops to capture..DB
	 *	-OLIT version not recorded
	 *	4) Break setup rb into nor aband, aband r.b config
	 * porting hooks
	 *
	 *REF: wherever we use s "KINEMATIC" mode for this property in the inspector,
	 *     I've made some calls into the function, and we may want to do this
	 *     manually as pathtrackers are instantiated, instead of relying
	 *     on the Editor in a given preconfiguration, to properly set these
	 *     delegates
	 *
	 *SEE ME->InterationContext.OnHit() for calls into AppliyImpulse for these remaining
	 *objects, though.
	 *
	 *REF: Perry
	 */
	public bool SetupRB(){
		m_State.m_rb = GetComponent<Rigidbody>();	//this fails if m_State not inited in Update() <- implying order of times.
		// With no body, or a kinematic one, the tracker moves the transform itself and reports
		// zero velocity; otherwise it steers the body with forces.
		if(RB == null || RB.isKinematic){
			m_Position = () => transform.position;
			m_LinearVel = () => Vector3.zero;
			m_FixedUpdate = FixedUpdateT;


			return true;
		} else {
			m_Position = () => RB.position;
			m_LinearVel = () => RB.velocity;
			m_FixedUpdate = FixedUpdateRB;

			return false;
		}
	}//end PathTracker.SetupRB()

	public void ResetInitialSpeeds(){
		m_State.m_PathAlignStrength = m_InitialState.m_PathAlignStrength;
		m_State.m_VelAlignStrength = m_InitialState.m_VelAlignStrength;
		m_State.m_MaxAcc = m_InitialState.m_MaxAcc;
		m_State.m_MaxVel = m_InitialState.m_MaxVel;
	}//end PathTracker.ResetImpulse()


//Messages
/*
 *REF:
 *		Start
 *		..this should occur in DiscretionBasedPhysics fixed update
 *			-it calls into a member from PathTracker,()
 * MECH REF: _MechanicBase.ProcessMessages()
 */
	protected virtual void FixedUpdate(){
		//Target Running / 10th second, 50 fps
		//result == the position (porportional to jumps per second, equal to height of coyote above the track when coyote
		//  is perceived as being 1.99 units in the air at runtime)
		if(m_State.m_bAnimatorYHeight)
			TargetY = m_State.m_fAnimatorYBase + m_State.m_Animator.GetFloat(m_APfYHeight);

		// Runs the step chosen in SetupRB before the validity check, so a tether that moved off
		// the path is caught in the same frame.
		m_FixedUpdate(Time.fixedDeltaTime);

		if(tether == null || !tether.Valid){
			ObjectPoolController.Destroy(gameObject);
			return;
		}

		//Cleanup far behind objects
		var dzPlayerTD = MechanicBase.Get.BasePathTracker.TetherDistance - TetherDistance;
		// Example: base at 120, this at 114, DestroyBehind 5 gives 6, so the object is removed.
		if(dzPlayerTD > m_State.m_DestroyBehind){
			ObjectPoolController.Destroy(gameObject);
			return;
		}

		// Runs after the move so callbacks up to the new distance fire in this step.
		ProcessPathPointCallbacks(m_State.m_PathPointCallbacks);

		if(MechanicBase.Get.m_DebugProperties.m_Debug){
			Debug.DrawLine(m_Position(), TetherPos, Color.red);
			AIUtils.Star (TetherPos, 0.1f, Color.white, 0);

			var v = tether.TetherToWorld(Pos + LocalTargetX * Vector3.right);
			if(v != null)
				AIUtils.Star (v.Value, 0.1f, Color.magenta, 0);
		}
	}//end PathTracker.Update()


	void FixedUpdateRB( float fdt ){
		if(tether == null || !tether.Valid)
			return;

		//move tether up here
		// Lane is read from Pos before the move, so lane width follows last step's position.
		tether.lane = Lane();
		tether.MoveTo(m_Position());

		if(!tether.Valid)
			return;

		// Path frame: x and y relative to the tether, z is path distance, not a local offset.
		Pos = TetherRotInv * (m_Position() - TetherPos) + Vector3.forward * TetherDistance;

		//a freezes activity on x, z
		//A LF/RF Hop breaks movement on x
		//A SetLane() HOP breaks movement on z, through Predictors -> REQD: LH hop threads too

		var vDistToTarget = m_State.m_Target - m_State.m_vPathFrameTarget;

		//vX and vZ and not dependant on the others
		var VXZ = Vector3.zero;
		VXZ.y = AIUtils.CalcAcc(vDistToTarget.y, LinearVel.y, LinearAccMaxY, LinearVelMaxY, fdt);

		// Above the threshold, x and z brake toward zero: the step removes all velocity when that
		// needs no more than StopAcc, otherwise it uses StopAcc. Example: vel 10, StopAcc 20, dt
		// 0.02 gives max(0.02, 0.5), so acceleration is -20.
		if(StopAcc > 0.01f){
			//compute the acceleration to REDUCE VELOCITY in X Axis
			VXZ.x = -LinearVel.x / Mathf.Max(fdt, Mathf.Abs(LinearVel.x) / StopAcc);
			VXZ.z = -LinearVel.z / Mathf.Max(fdt, Mathf.Abs(LinearVel.z) / StopAcc);
		} else {
			VXZ.x = AIUtils.CalcAcc (vDistToTarget.x, LinearVel.x, LinearAccMaxX, LinearVelMaxX, fdt);
			VXZ.z = AIUtils.CalcAcc (vDistToTarget.z, LinearVel.z, LinearAccMaxZ, LinearVelMaxZ, fdt);
		}

		//apply the acceleration to calculate a velocity at time fdt (sub X);
		LinearVel += VXZ * fdt;

		//calculate coords were we'll be at the end of fdt, given our new velocity vector
		//in other words -> this get's us OUT OF X AND Z DIRECTION MOVEMENT ->UNITLL THE LOOP ITERATES BACK TO HERE
		m_State.m_vPathFrameTarget += LinearVel * fdt;
		// The body is then pushed toward this rolling point, so it follows the integrated motion
		// while physics still acts on it.
		var vDistErr = m_State.m_vPathFrameTarget - Pos;					//x, z prob = 0, y != 0

		var vAcc = AIUtils.CalcAcc(vDistErr, TetherRotInv * RB.velocity, m_vRBMaxAcc, m_vRBMaxVel, fdt);
					//RETURN OUR DISTANCE ERROR
					//pushing us through dv keeps us along the ray
					//resolved the return point by doing the subtract/lerp, in pathframe

		RB.AddForce(TetherRot * vAcc, ForceMode.Acceleration);

		if(MechanicBase.Get.m_DebugProperties.m_Debug){
			var vTT = tether.TetherToWorld(m_State.m_vPathFrameTarget);
			AIUtils.Star(vTT == null ? Vector3.zero : vTT.Value, 0.1f, Color.yellow, 0);
		}

		var qAlignDeltaRot = Quaternion.RotateTowards(
			transform.rotation,
			TetherRot * m_State.m_qLocalRot,
			m_State.m_PathAlignStrength * fdt
		);

		RB.MoveRotation(qAlignDeltaRot);
	}//end PathTracker.FixedUpdateRB


	void FixedUpdateT( float fdt ){
		// A zero max acceleration turns off the integration; the tracker then re-reads its place
		// from the transform each step.
		if(m_State.m_MaxAcc.sqrMagnitude > 0){		//anything but zero
			VelocityUpdate(fdt);
			var vDistance = LinearVel * fdt;
			//move tether up here

			tether.lane = Lane();

			// Tether only moves by the z step; x and y are summed in Pos.
			tether.Move(vDistance.z);
			Pos = new Vector3(Pos.x + vDistance.x, Pos.y + vDistance.y, tether.distance);
			// The summed x and y of Pos are the offsets at the new tether point.
			transform.position = tether.TetherToWorld((Vector2)Pos);
			transform.rotation = Quaternion.RotateTowards(
				transform.rotation, TetherRot * m_State.m_qLocalRot,
				m_State.m_PathAlignStrength * fdt
			);
		} else {
			SetPathPoint();
		}
	}//end PathTracker.FixedUpdateI()


	private void VelocityUpdate( float fdt){
		var LinearAcc = Vector3.zero;
		//NOTE DIMENSIONAL COUPLING!!!  Is this why I need to split pathtrackers for injumps/obstacles, LH twist pU, etc
		LinearAcc.y = AIUtils.CalcAcc(LocalTargetY, LinearVel.y, LinearAccMaxY, LinearVelMaxY, fdt);


		if(StopAcc > 0.01f){
			LinearAcc.x = -LinearVel.x / Mathf.Max(fdt, Mathf.Abs(LinearVel.x) / StopAcc);
			LinearAcc.z = -LinearVel.z / Mathf.Max(fdt, Mathf.Abs(LinearVel.z) / StopAcc);
		} else {
			LinearAcc.x = AIUtils.CalcAcc(LocalTargetX, LinearVel.x, LinearAccMaxX, LinearVelMaxX, fdt);
			LinearAcc.z = AIUtils.CalcAcc(LocalTargetZ, LinearVel.z, LinearAccMaxZ, LinearVelMaxZ, fdt);
		}

		LinearVel += LinearAcc * fdt;
	}//end PathTracker.TranslateUpdate()

/*
 *INLINE_REFS;;
 *    MechBase->MechanicBase->_MechanicBase.ProcessMsg()
 *    MechBase->Obstacles->_Obstacle.BallGlow()::
 */
	public void ApplyImpulse(Vector3 vImpulse){
		//Note accumulate impulses does not prevent any accumulations from taking place
		//   is there a 'decay' process, that removes the effect of the impulse? RB methods and RB drag
		//   are not calling into DB...properly...

		LinearVel += vImpulse;
	}//end PathTracker.ApplyImpulse()

/*
 * REFS:
 *		MechBase->PathTracker->_PathTracker().LaneTracker()()
 *			_PathTracker().MoveTowards()
 *
 * REF_INLINES:
 *		MechBase->Obstacles_Obstacle.CreateObstaclePathTracker()
 *		MechBase->PathTracker->_PathTracker.LaneTracker()
 */
	public void SetTether(Tether t){
		tether = t;
		tether.SetPathTracker(this);
	}//end PathTracker.SetTether()

/*
 * EXTERN_REFS:
 * 		Awake()
 *     	OnLevelWasLoaded()
 * INLINE_EXTERN_ALTS:
 *		Set..()
 */
	public void SetTether(){
		// Keeps a tether already given by Create; otherwise builds one at the current world
		// position, based on the base tracker's tether if there is one.
		if(tether == null || !tether.Valid){
			var tMasterTether = MechanicBase.Get.BasePathTracker == null ? null : MechanicBase.Get.BasePathTracker.tether;
			tether = new Tether(tMasterTether, m_Position(), MechanicBase.nLaneCenter);	//starting lane should be center, or new ONE WIDE (lerps to two wide, then 3w as section) at dist 0;
			tether.SetPathTracker(this);
		}//end if(_state)

		SetPathPoint();
	}//end PathTracker.SetTether()


/*
 *EXTERN_REFS:
 *    SetPathPoint -> MechBase->ObstacleFactory->_Obstacle.CreateObstaclePathTracker()
 *    SetPathPoint -> MechBase->PathTracker->_PathTracker.FixedUpdate()
 *    SetPathPoint -> MechBase->MechanicBase->_MechanicBase.ProceesMessage()
 *
 * SEE:
 *  MechBase->ObstacleTemplate->_ObstacleTemplate ->()
 * REF_INLINES:
 *		ME->PathTracker->_PathTracker.FixedUpdate()
 *		ME->PathTracker->_PathTracker.SetTether()        //we initially thought we'd need a closure over this function
  *		Method does not expose initial construction data <<<- may want to add a param here...but who's
 */
	bool SetPathPoint(){
		if(tether == null || !tether.Valid)
			return true;

		tether.lane = Lane();
		tether.MoveTo(m_Position());			//the (faster) mover has to do the move call

		if(!tether.Valid)
			return true;

		//moved to here from ^^
																//PROBABLY PRETTY BROKE ON STARTUP <--
		LinearVel = TetherRotInv * m_LinearVel();							//apply for element VELOCITY
		Pos = TetherRotInv * (m_Position() - TetherPos) + Vector3.forward * TetherDistance;

		//INIT HERE AND COMPUTE IN A ROLLING WINDOW
		m_State.m_vPathFrameTarget = Pos;
		return false;
	}//end PathTracker.LaneTracker()



/*
 *EXTERN REFS:
 *    MechanicBase->PathTracker->_PathTracker.MeetTarget2_m():2
 *
 */
	public int LaneTarget(){
		return tether.XToLane(TargetX);					//queries the PlayerTether, so tether -> lane for each project is now different.  As an alternative to this concern, we may wish to calculate lane in terms of TargetX directly
	}//end PathTracker.LaneTarget()

	public int Lane(){
		return tether.XToLane(Pos.x);
	}//end PathTracker.Lane()

	public float Lanef(){
		return tether.XToLanef(Pos.x);
	}//end PathTracker.Lanef()

    //called in: InputState_m
	public float LaneSize(){
		return tether.subSegment.laneWidth;
	}//end PathTracker.LaneSize()



    // Called for each input valid InputState_m InputSwipe
	public void IncLane(int nLaneChange, bool bQuantized = true, bool bLimited = true){
		var vNew = TargetX + LaneSize() * nLaneChange;					//where are we now, on entry?
		if(bQuantized)
			vNew = tether.QuantizeToLaneX(vNew);

		//this quantizes twice (!) during lane shift, but that's cool...haha ^_^
		if(bLimited)		vNew = Mathf.Clamp(vNew, tether.LaneToX(MechanicBase.MinLane), tether.LaneToX(MechanicBase.MaxLane));
		TargetX = vNew;
	}//end PathTracker.ImpulseInc

	public void SetLane(int nLane){
		TargetX = tether.LaneToX(nLane);
	}//end PathTracker.SetLane()


	public float CalcZToStop( ){
		var fLinearVelocity = LinearVel.z;			//z
		// Stopping distance v*v/(2a), signed like the velocity. Example: v 10, a 5 gives 10. A
		// zero max z acceleration divides by zero.
		return Mathf.Sign(fLinearVelocity) * fLinearVelocity * fLinearVelocity / (2 * LinearAccMaxZ);
	}//end PathTracker.LinearToStop()

/*
 *EXTERN_REFS:
 *		MechBase->PathTracker->_PathTracker.MeetTarget2_m():2
 */
	public float CalcTimeToIntercept(){
		var fRelD = RelBaseZ;			//difference between Z dist of player->target - this = Zdist of player->this
		var fRelV = MechanicBase.Get.BasePathTracker.LinearVel.z - LinearVel.z;		//linework: subtract verticals (we're actually finding ratio of the sum of legs
		// Nearly equal speeds would divide by close to zero; return an extreme value signed by the
		// gap instead.
		if(Mathf.Abs(fRelV) < 0.01f)
			return fRelD < 0 ? float.MinValue : float.MaxValue;		//handle NaN

		var fTime = fRelD / fRelV ;

		//NOTE: fTime not used to integrate position...he...what? huh?
		//We didn't apply accleeration - time interval - displacement calculations to find our "real" position at fTime from now.
		// OK, yeah!  The below note should have been a front-level commnet..ALERT.
		//this establishes a controlgroup over the timings of the obstacle hit,
		//it should occur in the same order every time
		if(fTime < -1) fTime = float.MaxValue;
		return fTime;
	}//end PathTracker.CalcTimeToIntercept()




/*
 *EXTERN_REFS:
 *    MechBase->Obstacle->_Obstacle.CreateObstaclePathTracker()
 */
	public void TrackTransform (Transform t){
		if(tether.Valid){
			// Lateral and vertical offsets are scaled to 0.7 of Pos.
			t.position = tether.position + tether.rotation * (Vector3.right * Pos.x * 0.7f + Vector3.up * Pos.y * 0.7f);
			t.rotation = tether.rotation;
		}
	}//end PathTracker.TrackTransform()

/*
 *EXTERN_REFS:
 *		MechBase->Obstacle->_Obstacle.InitPathTracking()
 *INLINE_EXTERN_ALTS:
 *    RemovePathPointCallback():1p
 *    RefPathPointCallback():2p
 */
	public void AddPathPointCallback(ref float fPathDistance, PathPointCrossed p){
		AddPathPointCallback(ref fPathDistance, p, m_State.m_PathPointCallbacks);
	}//end PathTracker.AddPathPointCallback()

/*
 *EXTERN_REFS:
 *    None found...
 *
 *INLINE_EXTERN_ALT
 *    AddPathPointCallback():2p
 */
	public void RemovePathPointCallback(float fPathDistance){
		RemovePathPointCallback(fPathDistance, m_State.m_PathPointCallbacks);
	}//end PathTracker.RemovePathPointCallback()


	public static void AddPathPointCallback(ref float fPathDistance, PathPointCrossed p, SortedDictionary<float, PathPointCrossed> list){
		// Equal distances are moved up to the next larger float until free, and the caller
		// receives the key actually used; remove with that value.
		while(list.ContainsKey(fPathDistance))
			fPathDistance = AIUtils.NextBigger(fPathDistance);
		list.Add(fPathDistance, p);
	}//end PathTracker.AddPathPointCallback();


	public static void RemovePathPointCallback(float fPathDistance, SortedDictionary<float, PathPointCrossed> list){
		list.Remove(fPathDistance);
	}//end PathTracker.RemovePathPointCallback()


/*
 *EXTERN_REFS:
 *		Update()
 *INLINE_EXTERN_ALTS:
 *		AddP...():1p 2s
 *		RemovePathPointCallback():1p 2s
 */
	public void ProcessPathPointCallbacks( SortedDictionary<float, PathPointCrossed> list){
		var keysToRemove = new List<float>();
		var valuesToProc = new List<PathPointCrossed>();
		//queue callbacks, cache them for deallocation
		foreach(KeyValuePair<float, PathPointCrossed> kvpt in list){
			// Keys are sorted, so the first one past the tether ends the scan.
			if(kvpt.Key > TetherDistance)	break;
			valuesToProc.Add (kvpt.Value);
			keysToRemove.Add (kvpt.Key);
		}

		//deallocate cache old and executed callbacks
		foreach( var key in keysToRemove)
			list.Remove(key);

		//OPERATION: execute callbacks, in queued order
		//note this allows recursive AddPathPointCallback() calls without loop issues
		foreach( var pointRef in valuesToProc)	//must be a MONOTONIC CALCULATION
			pointRef();
	}//end PathTracker.Update()


/*
 *INLINE_REFS:
 *    MechBase->PathTracker->_PathTracker.FixedUpdate()
 *    MechBase->PathTracking->_PathTracking.UpdateTracking()
 */
	void EnableYHeight( int nOnOff){
		if(m_State.m_Animator == null)
			return;

		var b = nOnOff != 0;

		//self references
		if(b == m_State.m_bAnimatorYHeight)
			return;

		m_State.m_bAnimatorYHeight = b;

		if(b){
			m_State.m_fAnimatorYBase = Pos.y;
			m_State.m_vPathFrameTarget.y = Pos.y;
			// Speeds up vertical response tenfold while animator height drives TargetY; turning
			// off restores it from the inspector value.
			m_State.m_MaxAcc.y *= 10f;
		} else {
			TargetY = -10f;
			m_State.m_MaxAcc.y = m_InitialState.m_MaxAcc.y;
			m_State.m_vLinearVel.y = 0;
		}
	}//end PathTracker.EnableYHeight


/*
 *EXTERN_REFS:
 *    MechanicBase->CollectAll()  :MethodBody()
 *    MechanicBase->ProceessMsg() :MethodBody()
 *    MechanicBase->Section().SpawnCollectable()  :(772e174)SpawnCollectable()
 *    MechanicBase->Section().SpawnCollectable()  :(772e174)SpawnCollectable()
 *    MechanicBase->Section().SpawnDestructable() :(772e174)SpawnDestructable()
 *    MechanicBase->Section().SpawnCollectable().SpawnRowByDensity() :SpawnRowByDensity()
 *    MechanicBase->SpawnObstacle()
 *    MechanicBase->SpawnPickup()
 *    MechanicBase->SpawnInData()
 *    MechanicBase->Obstacle().StartSpeedCart()
 *    MechanicBase->Obstacle().StartSpeedCart()
 *
 */
	public static PathTracker Create(GameObject g, Vector3 vPathPos){
		if(g == null) { return null; }
		
		var pathTracker = MechanicBase.Get.BasePathTracker;
		var t = pathTracker == null ? null : pathTracker.tether;
		var nLane = t == null ? 0 : t.lane;

		// The spawn z is an absolute path distance; the lane comes from the base tracker's tether,
		// or 0 without one.
		var tTemp = new Tether(t, vPathPos.z, nLane);
		if(!tTemp.Valid){
			Debug.LogWarning("Spawn point invalid! " + g.name + vPathPos, g);
			return null;
		}

		Vector3 vPos = tTemp.TetherToWorld((Vector2)vPathPos);
		Quaternion qRot = tTemp.rotation;

		var dbc = g.GetComponent<PathTracker>();
		if(dbc)
			qRot = qRot * Quaternion.Euler(dbc.m_InitialState.m_Rotation);

		var ob = ObjectPoolController.Instantiate(g, vPos, qRot);
		ob.transform.parent = MechanicEnv.Get.transform;		//neater inspector

		dbc = ob.GetComponent<PathTracker>();
		if(!dbc){
			Debug.LogError("No PathTracker Script! " + g.name, ob);
			return null;
		}

		// Giving the tether before Start makes SetTether keep it instead of building one from
		// position.
		dbc.SetTether(tTemp);

		//This does mean we don't have a consistent way of setting/getting Lane in terms of
		//Create() vs. OnEnable()/Start/Awake.  Dealing with it...
		dbc.SetLane(tTemp.lane);
		// Reads the path position now rather than at Start, so the spawner's OnSpawnComplete
		// already sees LocalTargetZ from the spawn point.
		dbc.SetPathPoint();
		return dbc;
	}//end PathTracker() PROCDURE
}//end PathTracker()
