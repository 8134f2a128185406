/*
 * Drives a defender's Animator from its path tracker. Awake clears engage and sets TimeToIntercept
 * high until the first estimate arrives. OnSpawnComplete may start the run animation, a
 * SnapGameEvent sets engage, and each Update sends a fresh intercept estimate while a tether
 * exists.
 */
using UnityEngine;

[RequireComponent(typeof(PathTracker))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]
public class Defender : MonoBehaviour
{
	public float m_InterceptTime;

	private Animator m_Animator;
	private PathTracker m_PathTracker;

	private static readonly int m_APbRun = Animator.StringToHash("run");
	private static readonly int m_APbEngage = Animator.StringToHash("engage");
	private static readonly int m_APfTime = Animator.StringToHash("TimeToIntercept");
	
	private void Awake()
	{
		m_Animator = GetComponent<Animator>();
		m_PathTracker = GetComponent<PathTracker>();
		
		m_Animator.SetBool( m_APbEngage, false );
		m_Animator.SetFloat( m_APfTime, 9999.9f );
	}

	private void OnSpawnComplete()
	{
		// Only a local target z below -1 starts the run at spawn; otherwise running waits for an
		// explicit Run call.
		if( m_PathTracker.LocalTargetZ < -1.0f )
		{
			Run();
		}
	}
	
	private void OnEnable()
	{
		EventSystem.AddListener< SnapGameEvent >(OnSnapGameEvent);
	}
	
	private void OnDisable()
	{
		EventSystem.RemoveListener< SnapGameEvent >(OnSnapGameEvent);
	}
	
	private void OnSnapGameEvent( SnapGameEvent e )
	{
		m_Animator.SetBool( m_APbEngage, true );
	}
 	
	public void Run()
	{
		m_Animator.SetBool( m_APbRun, true );
	}
	
	private void Update()
	{
		if( m_PathTracker.tether == null ) return;

		m_InterceptTime = m_PathTracker.CalcTimeToIntercept();
		m_Animator.SetFloat( m_APfTime, m_InterceptTime );
	}
}
