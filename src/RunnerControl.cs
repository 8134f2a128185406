/*
 * Runs the controlled runner as a per-physics-step state machine of run, roll, jump and tackle
 * states, fed by swipe values and a downward ground raycast. Each FixedUpdate computes the time to
 * land, pushes it and the vertical velocity to the Animator, runs the current state delegate, then
 * sets the dodge direction from the lateral target offset. SetState swaps the delegate and stamps
 * the start time that TimeInState measures from. A strong enough frontal collision starts the
 * tackle, which raises RunnerDownEvent and leaves the runner in a state that nothing exits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SnapGameEvent : GameEvent
{
}

public class RunnerDownEvent : GameEvent
{
}

[RequireComponent(typeof(PathTracker))]
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Animator))]
public class RunnerControl : MonoBehaviour
{
    /// <summary>
    /// Lateral offset (in local target units) beyond which the LeftRight animator parameter reports
    /// a dodge.
    /// </summary>
    const float m_fDodgeDistThreshold = 0.15f;

    static readonly int m_APnUpDown = Animator.StringToHash("UpDown");
    static readonly int m_APnLeftRight = Animator.StringToHash("LeftRight");
    static readonly int m_APnTackle = Animator.StringToHash("tackle");
    static readonly int m_APYVelocity = Animator.StringToHash("YVelocity");
    static readonly int m_APTimeToLand = Animator.StringToHash("TimeToLand");

    /// <summary>
    /// Single-instance accessor. A second instance logs an error in OnEnable but still replaces the
    /// reference.
    /// </summary>
    public static RunnerControl Get { get; private set; }

    public Vector3 GroundPos { get { return m_RayCastHit.point; } }
    public Vector3 GroundNormal { get { return m_RayCastHit.normal; } }
    public PathTracker pathTracker { get; private set; }
    public float timeToLand { get; private set; }

    ColliderControl       m_ColliderControl;
    Animator       m_Animator;
    RaycastHit     m_RayCastHit;

    delegate void StateFunc();
    StateFunc      m_StateUpdate;
    float          m_fStateStartTime;

    float TimeInState
    {
        get { return Time.time - m_fStateStartTime; }
    }

    // Use this for initialization
    void Awake()
    {
        pathTracker = GetComponent<PathTracker>();
        m_ColliderControl = GetComponentInChildren<ColliderControl>();
        m_Animator = GetComponent<Animator>();
        m_RayCastHit = new RaycastHit();
    }

    void OnEnable()
    {
        if (Get != null)
        {
            Debug.LogError("Multiple RunnerControl scripts isn't allowed");
        }
        Get = this;
        EventSystem.AddListener<RunnerSetEvent>(OnRunnerSetEvent);
    }

    void OnDisable()
    {
        // Only the instance that is Get clears it, so a replaced runner's late OnDisable keeps
        // the new one.
        if (Get == this) Get = null;
        EventSystem.RemoveListener<RunnerSetEvent>(OnRunnerSetEvent);
    }

    void OnRunnerSetEvent(RunnerSetEvent e)
    {
        // A mismatch is only logged, and this runner starts running either way.
        if (!e.m_Runner.Equals(gameObject))
        {
            Debug.LogError("Multiple Runners Error!", gameObject);
        }

        RunStart();
    }

    void FixedUpdate() 
    {
        // Physics check to supplement orientation
        Vector3 currUp = pathTracker.TetherRot * Vector3.up;

        // The ray starts one unit above the collider point along the tether's up and points down,
        // so ground just under the feet is still hit.
        Ray castRay = new Ray(m_ColliderControl.CalcPosRatio(currUp, 0.0f) + currUp, -currUp);
        const float fPhysicsEps = 20;
        float groundDist = pathTracker.Pos.y;
        if (Physics.Raycast(castRay, out m_RayCastHit, fPhysicsEps, MechanicBase.GetSettings.m_EnvLayerMask))
        {
            // Removes the one-unit start offset, so this is the height above the hit surface.
            groundDist = m_RayCastHit.distance - 1.0f;
        }
        else
        {
            // On a miss, groundDist keeps the tracker's y position, and the hit distance is marked
            // as 200, ten times the cast length.
            m_RayCastHit.distance = fPhysicsEps * 10f;
        }

        // The coefficients are minus half the vertical acceleration limit, the vertical velocity
        // and the ground distance.
        List<float> timeToLandRoots = AIUtils.SolveQuadratic(pathTracker.LinearAccMaxY * -0.5f, pathTracker.LinearVel.y, groundDist);

        // Takes the later root as the landing time, and uses 0 when there is no root, so a runner
        // that is treated as grounded can start jumps and rolls.
        timeToLand = timeToLandRoots.Count == 0 ? 0f : timeToLandRoots.Max();

        m_Animator.SetFloat(m_APTimeToLand, timeToLand);

        m_Animator.SetFloat(m_APYVelocity, pathTracker.LinearVel.y);

        // m_StateUpdate is only assigned through SetState, so RunStart must have run, via RunInit
        // or a RunnerSetEvent, before the first physics step.
        m_StateUpdate();

        // Example: LocalTargetX -0.2 gives -1, 0.1 gives 0, and 0.4 gives 1.
        int nLeftRight = pathTracker.LocalTargetX < -m_fDodgeDistThreshold ? -1 : pathTracker.LocalTargetX > +m_fDodgeDistThreshold ? 1 : 0;
        m_Animator.SetInteger(m_APnLeftRight, nLeftRight);
    }

    void SetState(StateFunc f)
    {
        m_StateUpdate = f;
        m_fStateStartTime = Time.time;
    }

    void CheckLaneChange()
    {
        // A fixed value of exactly zero counts as the swipe being present. Both swipes together
        // give a step of 0.
        int nR = (EvalSystem.Get.GetValueFixed(eEvalType.SwipeR) == 0f) ? 1 : 0;
        int nL = (EvalSystem.Get.GetValueFixed(eEvalType.SwipeL) == 0f) ? 1 : 0;
        pathTracker.IncLane(nR - nL);
    }

    public void RunInit()
    {
        RunStart();
    }

    void RunStart()
    {
        pathTracker.LocalTargetZ = 9999.9f;
        SetState(RunState);
    }

    void RunState()
    {
        CheckLaneChange();

        // Jumps and rolls start only near the ground. If up and down both read zero in one step,
        // RollStart runs last, and its state and UpDown value replace the jump's.
        if (timeToLand < 0.1f)
        {
            if (EvalSystem.Get.GetValueFixed(eEvalType.SwipeU) == 0f)
            {
                JumpStart(MechanicBase.GetSettings.m_JumpHeight);
            }

            if (EvalSystem.Get.GetValueFixed(eEvalType.SwipeD) == 0f)
            {
                RollStart();
            }
        }
    }

    void RollStart()
    {
        m_Animator.SetInteger(m_APnUpDown, -1);
        SetState(RollState);
    }

    void RollState()
    {
        CheckLaneChange();

        if (TimeInState > MechanicBase.GetSettings.m_RollTime)
        {
            m_Animator.SetInteger(m_APnUpDown, 0);
            RunStart();
        }
    }
    
    void JumpStart(float fHeight)
    {
        m_Animator.SetInteger(m_APnUpDown, 1);
        SetState(JumpState);
    }

    void JumpState()
    {
        // Landing is ignored for 0.3 s, because a jump only starts when timeToLand is below 0.1
        // and would otherwise end at once.
        if (TimeInState > 0.3f)
        {
            if (timeToLand < 0.02f)
            {
                m_Animator.SetInteger(m_APnUpDown, 0);
                RunStart();
            }
        }

        if (MechanicBase.GetSettings.m_AllowDodgeInAir)
        {
            CheckLaneChange();
        }
    }

    void TackleStart(float fFZ)
    {
        AudioController.Play("tackle");
        EventSystem.Raise(new RunnerDownEvent());

        // The tackle parameter is 1 for a hit with negative local z velocity and -1 otherwise.
        m_Animator.SetInteger(m_APnTackle, fFZ < 0 ? 1 : -1);
        pathTracker.StopAcc = 10f;
        SetState(TackleState);
    }

    /// <summary>
    /// A terminal state: no code path calls SetState from here, and OnCollisionEnter returns early
    /// while it is active.
    /// </summary>
    void TackleState()
    {
        // no more updates
    }

    void OnCollisionEnter(Collision collision)
    {
        if (m_StateUpdate == TackleState)
        {
            return;
        }

        Vector3 vRelVelocity = collision.relativeVelocity;
        // Ignores relative speeds of 3 or less, since the squared magnitude is compared with 9.
        if (vRelVelocity.sqrMagnitude < 9f) return;
        Vector3 vLocalV = transform.InverseTransformDirection(vRelVelocity);
        float fRelVZ = vLocalV.z;
        // Only hits with a local forward or backward relative speed above 4 go on to the contact
        // check.
        if (Mathf.Abs(fRelVZ) <= 4f) return;

        foreach (ContactPoint cntPt in collision.contacts)
        {
            Vector3 vLocalPos = transform.InverseTransformPoint(cntPt.point);
            if (vLocalPos.y < 0.3f) continue;
            Vector3 normal = transform.InverseTransformDirection(cntPt.normal);
            // The contact must be at least 0.3 up in local space, and its normal must oppose the
            // motion strongly enough. Example: fRelVZ -6 with normal.z -0.6 gives 3.6, which
            // passes and starts a tackle with tackle parameter 1.
            if (normal.z * fRelVZ <= 3f) continue;
            TackleStart(fRelVZ);
            break;
        }
    }
}
