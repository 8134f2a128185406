/*
 * Drives a receiver that runs a route after the snap, weaves between lanes until a pass is
 * assigned, then moves to the ball's lane and drives the catch animation. A SnapGameEvent starts
 * the RunPlay coroutine, which runs forward until the path-point callback at the target distance
 * calls CrossedTarget. RunToCatch, called from outside, swaps that target for the catch distance
 * and hands over the ball path, which ends the weaving loop. The OnPassCatch animation event then
 * makes this object the runner and removes this component.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (Animator))]
[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (PathTracker))]
public class Receiver : MonoBehaviour {

    static readonly int m_APbReceiverLeft = Animator.StringToHash("ReceiverLeft");
    static readonly int m_APbSnap = Animator.StringToHash("snap");
    static readonly int m_APnLeftRight = Animator.StringToHash("LeftRight");
    static readonly int m_APbCatch = Animator.StringToHash("catch");
    static readonly int m_APfCatchTime = Animator.StringToHash("catchTime");

    PathTracker m_PathTracker;
    Animator    m_Animator;

    /// <summary>
    /// Absolute path distance, while PathZTarget exposes it relative to the tether: setting 10 with
    /// TetherDistance 30 stores 40, and reading it back gives 10.
    /// </summary>
    float       m_fPathDistanceTarget;

    AIPath      m_BallPath;
    int         m_nBallLane;
    /// <summary>
    /// Stays false until CrossedTarget or RunToCatch sets it; RunPlay's first wait loop blocks on
    /// it.
    /// </summary>
    bool        m_bCrossedTarget;

    public float PathZTarget
    {
        get { return m_fPathDistanceTarget - m_PathTracker.TetherDistance; }
        set { m_fPathDistanceTarget = value + m_PathTracker.TetherDistance; }
    }

	// Use this for initialization
    void Awake()
    {
        m_PathTracker = GetComponent<PathTracker>();
        m_Animator = GetComponent<Animator>();

        m_BallPath = null;

        m_Animator.SetBool   (m_APbSnap, false);
        m_Animator.SetBool   (m_APbCatch, false);
        m_Animator.SetInteger(m_APnLeftRight, 0);
        m_Animator.SetBool(m_APbReceiverLeft, true);
    }

    void OnEnable()
    {
        EventSystem.AddListener<SnapGameEvent>(OnSnapGameEvent);
    }

    void OnDisable()
    {
        EventSystem.RemoveListener<SnapGameEvent>(OnSnapGameEvent);
    }

    public float CalcIntercept(int nLane, float fPassSpeed)
    {
        // Signed lateral distance to the lane's x; the 0.99 factor is passed on to CalcTime.
        float fDist = m_PathTracker.tether.LaneToX(nLane) - m_PathTracker.Pos.x;
        float fRight = 0.99f * fDist;

        float fTimeX = AIUtils.CalcTime(fDist, m_PathTracker.LinearVel.x, m_PathTracker.LinearAccMaxX, m_PathTracker.LinearVelMaxX, fRight);

        float fBallTime = m_PathTracker.RelBaseZ / fPassSpeed;
        // Time left for running forward after the lateral move and a 0.30 s margin. Example:
        // RelBaseZ 20 at pass speed 10 gives 2 s; with fTimeX 0.7 this leaves 1.0 s.
        float fTimeZ = fBallTime - fTimeX - 0.30f;
        if (fTimeZ < 0f) // too late to catch
        {
            return -1f;
        }

        float fTetherZ = m_PathTracker.TetherDistance + fTimeZ * m_PathTracker.LinearVelMaxZ;
        // Continuing the example: TetherDistance 50 plus 1.0 s at LinearVelMaxZ 10 gives 60. The
        // result is capped at the route target, and -1 marks an unreachable pass.
        return Mathf.Min(m_fPathDistanceTarget, fTetherZ);
    }

    public void RunToCatch(int nLane, float fPathDistance, AIPath ballPath)
    {
        // Drops the callback registered at the route target, so CrossedTarget cannot later reset
        // LocalTargetZ and undo the catch target.
        m_PathTracker.RemovePathPointCallback(m_fPathDistanceTarget);

        m_PathTracker.LocalTargetZ = fPathDistance - m_PathTracker.TetherDistance;
        m_PathTracker.LinearAccMaxZ = 40f;
        m_PathTracker.DestroyBehind = 9999.9f;

        m_nBallLane = nLane;
        m_BallPath = ballPath;
        // Setting both fields releases RunPlay's wait loops: the crossed flag ends the first wait,
        // and the non-null ball path ends the weaving loop.
        m_bCrossedTarget = true;
    }

    void OnSnapGameEvent(SnapGameEvent e)
    {
        m_Animator.SetBool(m_APbSnap, true);
        StartCoroutine(RunPlay());
    }

    void CrossedTarget()
    {
        m_bCrossedTarget = true;
        m_PathTracker.LocalTargetZ = 1f; // continue running
        m_PathTracker.LinearVelMaxX = 3f; // slow lane-changing
    }

    IEnumerator RunPlay()
    {
        // set initial conditions
        m_PathTracker.LocalTargetZ = 100f;
        m_PathTracker.LinearVelMaxZ = 10f;
        // The path distance is passed by ref, and CrossedTarget fires once the tracker reaches it.
        m_PathTracker.AddPathPointCallback(ref m_fPathDistanceTarget, CrossedTarget);

        // wait to reach target
        while (!m_bCrossedTarget)
        {
            yield return null;
        }

        // The start sign is random. Because the loop below flips nInc before each step, the first
        // weave goes the other way.
        int nInc = Random.Range(0f, 1f) < 0.5f ? 3 : -3;
        while (m_BallPath == null) // wait for the ball to be fired
        {
            int nOldLane = m_PathTracker.LaneTarget();
            do // Find the closest lane change that isn't canceled by border clamping
            {
                // Flipping before every try also means a step that border clamping cancels is
                // retried in the opposite direction.
                nInc = -nInc;
                m_PathTracker.IncLane(nInc, true, true);
            }
            while(nOldLane == m_PathTracker.LaneTarget());

            // The LeftRight parameter gets the opposite sign of the lane step, limited to -1 or 1.
            m_Animator.SetInteger(m_APnLeftRight, Mathf.Clamp(-nInc, -1, 1));

            // A lane change counts as done once the remaining local x offset is within 30% of a
            // lane width. A pass that arrives meanwhile cuts the wait short.
            while (
                Mathf.Abs(m_PathTracker.LocalTargetX) > m_PathTracker.LaneSize() * 0.30f &&
                m_BallPath == null) // wait until a lane change is complete
            {
                yield return null;
            }
        }

        // set the lane we want
        nInc = m_nBallLane - m_PathTracker.LaneTarget();
        m_PathTracker.IncLane(nInc, true, true);
        m_Animator.SetInteger(m_APnLeftRight, m_PathTracker.LocalTargetX > 0f ? -1 : 1);
        while (Mathf.Abs(m_PathTracker.LocalTargetX) > m_PathTracker.LaneSize() * 0.30f) // wait for lane change
        {
            yield return null;
        }
        m_Animator.SetInteger(m_APnLeftRight, 0);

        // The large value keeps the catch blend far from its end until the real countdown is
        // written below.
        m_Animator.SetFloat(m_APfCatchTime, 99.9f);
        m_Animator.SetBool(m_APbCatch, true);

        // The head point's time on the ball path is the catch moment, and the loop counts down
        // until the ball's trace time passes it.
        float fCatchPathTime = m_BallPath.m_pPath.GetHead().m_fTime;
        while (true)
        {
            float fTimeToCatch = fCatchPathTime - m_BallPath.TraceTime;
            if (fTimeToCatch < 0f)
            {
                break;
            }

            m_Animator.SetFloat(m_APfCatchTime, fTimeToCatch);
            yield return null;
        }
    }

    void OnPassCatch() // anim event
    {
        AudioController.Play("catch");

        MechanicBase.Get.Runner = gameObject;
        // Destroys only this Receiver component, so the game object lives on as the runner.
        Destroy(this);
    }
}
