/*
 * Sets this object's Animator to its engage state when a SnapGameEvent is raised, listening for
 * the event only while the component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(PathTracker))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]
public class Blocker : MonoBehaviour
{
	private Animator m_Animator;
	private static readonly int m_APbEngage = Animator.StringToHash("engage");
	
	private void Start()
	{
		m_Animator = GetComponent<Animator>();
	}

	private void OnEnable()
	{
		EventSystem.AddListener< SnapGameEvent >(OnSnapGameEvent);
	}
	
	private void OnDisable()
	{
		// Unsubscribing here keeps disabled objects from reacting to snaps.
		EventSystem.RemoveListener< SnapGameEvent >(OnSnapGameEvent);
	}
	
	private void OnSnapGameEvent( SnapGameEvent e )
	{
		m_Animator.SetBool( m_APbEngage, true );
	}
}
