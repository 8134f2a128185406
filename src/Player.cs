/*
 * Player component that parents the football object to a hand prop transform, and resets Animator
 * parameters to zero or false by name.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class Player : MonoBehaviour {

	public Transform m_BallProp;

    private Animator m_Animator;

	
	// Use this for initialization
	void Awake () 
    {
        m_Animator = GetComponent<Animator>();
	}

    public void AttachBall()
    {
        GameObject goBall = MechanicEnv.goFootball;
        // Stops the ball's path tracing first, then snaps the ball onto m_BallProp with zero local
        // offset and rotation, so it follows the prop from then on.
        goBall.GetComponent<AIPath>().TraceStop();
        Transform pBallTransform = goBall.transform;
        pBallTransform.parent = m_BallProp;
        pBallTransform.localPosition = Vector3.zero;
        pBallTransform.localRotation = Quaternion.identity;
    }

    private void OnResetInt(string s)
    {
        m_Animator.SetInteger(s, 0);
    }

    private void OnResetBool(string s)
    {
        m_Animator.SetBool(s, false);
    }
}
