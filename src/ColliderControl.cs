using UnityEngine;

[RequireComponent(typeof(CapsuleCollider))]
public class ColliderControl : MonoBehaviour
{
	public Transform m_End1;
	public Vector3 m_End1Offset;
	public Transform m_End2;
	public Vector3 m_End2Offset;
	
	private CapsuleCollider m_Collider;
	private Vector3 m_vEnd1;
	private Vector3 m_vEnd2;

	private void Start()
	{
		m_Collider = GetComponent<CapsuleCollider>();
		m_Collider.direction = 1;	// y axis
		m_Collider.center = Vector3.zero;
	}

	private void FixedUpdate()
	{
		// Ends are recomputed every physics step, so the capsule follows animated bones between
		// the two transforms.
		m_vEnd1 = m_End1.TransformPoint( m_End1Offset );
		m_vEnd2 = m_End2.TransformPoint( m_End2Offset );
		
		Vector3 newPos = (m_vEnd1 + m_vEnd2) * 0.5f;
		Vector3 newDir = m_vEnd1 - m_vEnd2;
		// Height is the full distance between the ends, so the capsule spans both points.
		m_Collider.height = newDir.magnitude;
		
		transform.position = newPos;
		transform.rotation = Quaternion.FromToRotation( Vector3.up, newDir.normalized );
	}

	/// <summary>
	/// Returns the position along our collider based on the ratio passed in.
	/// 0 is guaranteed to be the lower end along vUp.
	/// </summary>
	/// <param name="vUp">Up vector</param>
	/// <param name="fRatio">0 to 1, bottom to top</param>
	/// <returns>Position along collider relative to fRatio</returns>
	public Vector3 CalcPosRatio( Vector3 vUp, float fRatio )
	{
		// Picks which end counts as the base so ratio 0 always lands on the end lower along vUp,
		// whatever order the ends have.
		float fT = Vector3.Dot( m_vEnd1, vUp ) <= Vector3.Dot( m_vEnd2, vUp ) ? fRatio : 1.0f - fRatio;
		return m_vEnd1 + (m_vEnd2 - m_vEnd1) * fT;
	}
}
