/*
 * Sets up and restarts rounds. Awake instantiates the mechanic base under this object, hides every
 * template section and preloads pooled prefabs. Start plays music and calls Setup, which starts a
 * new game, resets markers and sections, spawns the football and runner at the pose of a Tether
 * built with null, and assigns the runner. When the runner goes down, RoundOver waits, reads the
 * score, reports rank and high score, then raises a restart. The restart destroys every path
 * tracker a frame later and runs Setup again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Mechanic environment. Managed the spawning of the mechanic and decoy section(s)
/// </summary>
public class MechanicEnv : MonoBehaviour
{
	public GameObject m_Football;
	public GameObject m_Runner;
    public GameObject m_Defender;
    public GameObject m_Blocker;
	public Transform m_SectionContainer;        // This is the entire mechanic decoy section(s)
    public Transform m_EnvSectionContainer;	// Specific environmental sections for each biome
	public Section m_FirstSection;
	public GameObject m_MechanicBase;
    public List<GameObject> m_PoolPreloaders;
	
	public static GameObject goFootball{ get; private set; }
	
	public static MechanicEnv Get { get; private set; }
	
	private bool m_bSetup;
	private List<int> m_HighScores;
	
	private void Awake()
	{
		Get = this;
		
		// The mechanic base goes in the environment, so it can be manipulated
		// from the environment.
		GameObject.Instantiate( m_MechanicBase, transform.position, transform.rotation );
		// Relies on the instantiated base's Awake having set MechanicBase.Get during Instantiate.
		MechanicBase.Get.transform.parent = transform;

        foreach( Transform t in m_EnvSectionContainer )
            t.gameObject.SetActive( false );
		
        foreach( Transform t in m_SectionContainer )
		    t.gameObject.SetActive( false );
		
		m_HighScores = new List<int>();
        
        if( m_PoolPreloaders != null )
        {
            foreach( GameObject go in m_PoolPreloaders )
            {
                ObjectPoolController.Preload( go );
            }
        }
	}
	
	// Use this for initialization
	void Start ()
	{
		AudioController.PlayMusicPlaylist();
		Setup();
	}
	
	private void OnEnable()
	{
		EventSystem.AddListener< RestartGameEvent >(OnRestartGameEvent);
		EventSystem.AddListener< RunnerDownEvent >(OnRunnerDownEvent);
	}
	
	private void OnDisable()
	{
		EventSystem.RemoveListener< RestartGameEvent >(OnRestartGameEvent);
		EventSystem.RemoveListener< RunnerDownEvent >(OnRunnerDownEvent);
	}
	
	private void OnRunnerDownEvent( RunnerDownEvent e )
	{
		StartCoroutine( RoundOver() );
	}
	
	private IEnumerator RoundOver()
	{
		yield return new WaitForSeconds( 1.0f );
		ScoreRequestEvent se = new ScoreRequestEvent();
		// Listeners fill m_nPoints during Raise, so it is read right after.
		EventSystem.Raise( se );

		m_HighScores.Add( se.m_nPoints );
		m_HighScores.Sort();
		int n = m_HighScores.Count;
		int i = n;
		// Finds the last equal score after sorting, so ties share the higher index and the best
		// rank.
		while( m_HighScores[--i] != se.m_nPoints ){}
		
		// E.g. sorted scores 100, 250, 250, 400 where the new score is 250: the search stops at
		// index 2, so the message shows rank 2 of 4 and high score 400.
		EventSystem.Raise( new HUDMessageEvent( string.Format( "Score: {0}\nRank: {1} of {2}\nHigh Score: {3}", se.m_nPoints, n - i, n, m_HighScores[n-1] ) ) );
		yield return new WaitForSeconds( 3.0f );
		
		EventSystem.Raise( new RestartGameEvent() );
	}
	
	private void OnRestartGameEvent( RestartGameEvent e )
	{
		// Restart clears m_bSetup until Setup runs again, so restart events arriving during a
		// restart are ignored.
		if( m_bSetup ) StartCoroutine( Restart() );
	}
	
	private void Setup()
	{
		AudioController.Play( "whistle" );
		
		MechanicBase.Get.NewGame();
		
		PathMarker.Reset();
		Section.Add( null );
		
		Tether tNull = new Tether( null, 5.0f, 0 );
		goFootball = ObjectPoolController.Instantiate( m_Football, tNull.position, tNull.rotation );
		
		GameObject go = ObjectPoolController.Instantiate( m_Runner, tNull.position, tNull.rotation );
		go.transform.parent = transform;
		MechanicBase.Get.Runner = go;
	
		m_bSetup = true;
		EventSystem.Raise( new ScoreResetEvent() );
		EventSystem.Raise( new HUDMessageEvent( "Ready!" ) );
	}
	
	private IEnumerator Restart()
	{
		m_bSetup = false;
		yield return null;
		
		// Finds active PathTracker objects and returns each one through the pool before the new
		// setup.
		foreach( PathTracker pt in FindObjectsOfType( typeof( PathTracker ) ) as PathTracker[] )
			ObjectPoolController.Destroy( pt.gameObject );
		
		Setup();
	}
}
