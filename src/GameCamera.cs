/*
 * Follows whichever PathTracker a BaseTrackerSetEvent names, choosing a routine by the tracker's
 * tag, Runner or Ball, with an empty routine until then. The chosen routine runs from FixedUpdate.
 * It builds a camera position and look point from the tether pose plus offsets shifted by the
 * tracker's lateral and vertical position, then blends toward them with m_Smoothing. For the
 * runner, the tether point is also raised along the ground normal by a smoothed height.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
	public float m_FromLocalScaleX;
	public float m_ToLocalScaleX;
	public Vector3 m_RunnerFrom;
	public Vector3 m_RunnerTo;
	public float m_RunnerFromLocalScaleY;
	public float m_RunnerToLocalScaleY;
	public Vector3 m_BallFrom;
	public Vector3 m_BallTo;
	public float m_BallFromLocalScaleY;
	public float m_BallToLocalScaleY;
	public float m_Smoothing;
	
	private PathTracker m_PathTracker;
	private RunnerControl m_RunnerControl;
	private delegate void delLateUpdate();
	private delLateUpdate m_LateUpdate;
	
	private float m_fGroundNormalAdj;
	
	private void Awake()
	{
		m_LateUpdate = LUDefault;
	}
	
	private void OnEnable()
	{
		EventSystem.AddListener< BaseTrackerSetEvent >(OnBaseTrackerSetEvent);
	}
	
	private void OnDisable()
	{
		EventSystem.RemoveListener< BaseTrackerSetEvent >(OnBaseTrackerSetEvent);
	}

	private void OnBaseTrackerSetEvent( BaseTrackerSetEvent e )
	{
		m_PathTracker = e.m_BasePathTracker;
		
		switch( m_PathTracker.tag )
		{
			case "Runner":
				m_RunnerControl = m_PathTracker.GetComponent< RunnerControl >();
				// Smoothing 0 takes the current ground offset outright, so the camera doesn't
				// blend from a stale value.
				RunnerGroundNormalSmooth( 0.0f );
				ChangeCamera( LURunner );
				break;
			case "Ball":
				ChangeCamera( LUBall );
				break;
			default:
				// Any other tag keeps the previously chosen routine.
				Debug.LogError( "Tag not found: " + m_PathTracker.tag, gameObject);
				break;
		}
	}
	
	private void ChangeCamera( delLateUpdate func )
	{
		m_LateUpdate = func;
	}
	
	private void FixedUpdate()
	{
		// The selected routine runs on each physics step.
		m_LateUpdate();	
	}
	
	private void LUDefault()
	{
	}
	
	private void LURunner()
	{
		// Keeps 93% of the previous offset each step; e.g. old 1.0 and new 0.0 give 0.93.
		RunnerGroundNormalSmooth( 0.93f );
		
		// Tether stuff
		Vector3 vTetherPos = m_PathTracker.TetherPos;
		vTetherPos += m_RunnerControl.GroundNormal * m_fGroundNormalAdj;
		Quaternion qTetherRot = m_PathTracker.TetherRot;
		
		// Play with the factors below to tweak the camera's behavior

		Vector3 vFrom = vTetherPos + qTetherRot * ( m_RunnerFrom + 
		                                           Vector3.Scale( new Vector3(m_FromLocalScaleX, m_RunnerFromLocalScaleY, 0.0f), m_PathTracker.Pos ) );
		// The lerp runs from target toward the current position, so m_Smoothing is the share of
		// the old position kept: 0 snaps and 1 freezes.
		transform.position = Vector3.Lerp( vFrom, transform.position, m_Smoothing );
		
		// The z scale is 0 here as for the position, so only the tracker's x and y shift the look
		// point.
		Vector3 vTo = vTetherPos + qTetherRot * ( m_RunnerTo + 
		                                         Vector3.Scale( new Vector3(m_ToLocalScaleX, m_RunnerToLocalScaleY, 0.0f), m_PathTracker.Pos ) );
		Vector3 vTetherUp = qTetherRot * Vector3.up;
		transform.rotation = Quaternion.Slerp(
			Quaternion.LookRotation( vTo - vFrom, vTetherUp ), transform.rotation, m_Smoothing );
	}
	
	private void RunnerGroundNormalSmooth( float fSmooth )
	{
		// Signed distance of the runner's ground point from the tether point, measured along the
		// ground normal.
		float fGroundNormalAdj = Vector3.Dot( m_RunnerControl.GroundNormal, m_RunnerControl.GroundPos - m_PathTracker.TetherPos );
		m_fGroundNormalAdj = Mathf.Lerp( fGroundNormalAdj, m_fGroundNormalAdj, fSmooth );
	}
	
	private void LUBall()
	{
		// Code re-use here.. this is called every frame, so a function call is more overhead
		
		Vector3 vTetherPos = m_PathTracker.TetherPos;
		Quaternion qTetherRot = m_PathTracker.TetherRot;
		
		// Play with the factors below to tweak the camera's behavior
		
		Vector3 vFrom = vTetherPos + qTetherRot * ( m_BallFrom + 
		                                           Vector3.Scale( new Vector3(m_FromLocalScaleX, m_BallFromLocalScaleY, 0.0f), m_PathTracker.Pos ) );
		transform.position = Vector3.Lerp( vFrom, transform.position, m_Smoothing );
		
		Vector3 vTo = vTetherPos + qTetherRot * ( m_BallTo + 
		                                         Vector3.Scale( new Vector3(m_ToLocalScaleX, m_BallToLocalScaleY, 0.0f), m_PathTracker.Pos ) );
		Vector3 vTetherUp = qTetherRot * Vector3.up;
		transform.rotation = Quaternion.Slerp(
			Quaternion.LookRotation( vTo - vFrom, vTetherUp ), transform.rotation, m_Smoothing );
	}
}
