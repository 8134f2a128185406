/*
 * Extends the path tracker to feed its time-to-intercept estimate into animators. Awake collects
 * this object's Animator, if it has one, plus one from each spawned special character. Each
 * FixedUpdate then pushes the estimate to all of them until it drops below m_InterceptTimeToStop.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Animator helper.
/// </summary>
public class AnimatorHelper : PathTracker
{
	public float m_InterceptTimeToStop;
	public float m_InterceptTime;
	public List<SpecialCharacter> m_SpecialCharacters;

	private List<Animator> m_Animators;
	private static readonly int m_APfTime = Animator.StringToHash("TimeToIntercept");

	protected override void Awake ()
	{
		base.Awake ();
		m_Animators = new List<Animator>();

		Animator animator;
		if (( animator = GetComponent<Animator>() ))
		{
			m_Animators.Add (animator);
		}

		foreach( SpecialCharacter sc in m_SpecialCharacters )
		{
			// Each special character is spawned from the pool, parented to its anchor with zero
			// local offset and rotation, and has its configured bool set on its Animator.
			GameObject go = ObjectPoolController.Instantiate (sc.m_Prefab);
			go.transform.parent = sc.m_Parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;

			animator = go.GetComponent<Animator>();
			animator.SetBool( sc.m_AnimatorState, true );
			m_Animators.Add (animator);
		}
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();

		// Skips while StopAcc is positive or there is no tether. StopAcc is positive once the
		// threshold below is crossed, so after that the animators keep the last value sent.
		if (StopAcc > 0.0f || tether == null) return;

		m_InterceptTime = CalcTimeToIntercept();
		foreach( Animator animator in m_Animators ) animator.SetFloat( m_APfTime, m_InterceptTime );
		if( m_InterceptTime < m_InterceptTimeToStop ) StopAcc = 10.0f;
	}
}
