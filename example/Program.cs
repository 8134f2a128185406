using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Plays Unity's part for the game: loads the scene, runs the frames, raises the touches read from
/// standard input and reports a defender's collision with the runner, as the physics engine would.
/// </summary>
public static class Program
{
	const float m_fTouchGap = 0.2f;	// seconds of play after each touch
	const float m_fReach = 1.0f;	// a defender this close to the runner collides with it
	const float m_fTimeLimit = 120.0f;

	static readonly string[] m_LineUp = { "snap", "wait 1", "up", "wait 1", "right", "wait 1", "left" };
	static readonly HashSet<Defender> m_Collided = new HashSet<Defender>();

	public static void Main()
	{
		List<string> lines = new List<string>();
		for( string s; Console.IsInputRedirected && ( s = Console.ReadLine() ) != null; )
			if( s.Trim().Length > 0 ) lines.Add( s.Trim() );
		if( lines.Count == 0 ) lines.AddRange( m_LineUp );

		bool bRestarted = false;
		EventSystem.AddListener<RestartGameEvent>( e => bRestarted = true );
		// The scene loads and plays its first frame before any touch.
		SceneBuilder.Build().m_Root.SetActive( true );
		Frame();
		foreach( string sLine in lines ) Play( sLine );
		while( !bRestarted && Time.time < m_fTimeLimit ) Frame();
		// The new round is set up on the frame after the restart.
		Run( 0.1f );
	}

	/// <summary>
	/// One input line: snap, left, right, up, down, tap or wait SECONDS.
	/// </summary>
	public static void Play( string sLine )
	{
		string[] words = sLine.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		float fSeconds;
		switch( words[0] )
		{
		case "snap": EventSystem.Raise( new SnapGameEvent() ); break;
		case "up": EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeUp ) ); break;
		case "down": EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeDown ) ); break;
		case "left": EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeLeft ) ); break;
		case "right": EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeRight ) ); break;
		case "tap": EventSystem.Raise( new InputGestureEvent( eGestureType.raw_Tap ) ); break;
		case "wait":
			if( words.Length == 2 && float.TryParse( words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fSeconds ) )
			{
				Run( fSeconds );
				return;
			}
			goto default;
		default:
			Console.WriteLine( "unknown input: " + sLine );
			return;
		}
		Run( m_fTouchGap );
		if( RunnerControl.Get ) Console.WriteLine( "> " + sLine + " (runner lane " + RunnerControl.Get.pathTracker.LaneTarget() + ")" );
	}

	public static void Run( float fSeconds )
	{
		for( float fEnd = Time.time + fSeconds - 0.001f; Time.time < fEnd; ) Frame();
	}

	public static void Frame()
	{
		Engine.Step();
		RunnerControl rc = RunnerControl.Get;
		if( !rc ) return;

		// Other body's velocity less the runner's, one contact a metre up on the runner, the normal
		// from the defender toward the runner.
		Rigidbody runner = rc.GetComponent<Rigidbody>();
		foreach( Defender d in UnityEngine.Object.FindObjectsOfType( typeof( Defender ) ) )
		{
			Rigidbody other = d.GetComponent<Rigidbody>();
			Vector3 vGap = runner.position - other.position;
			if( vGap.magnitude > m_fReach || !m_Collided.Add( d ) ) continue;
			ContactPoint[] contacts = { new ContactPoint( runner.position + Vector3.up, vGap.normalized ) };
			rc.SendMessage( "OnCollisionEnter", new Collision( other.velocity - runner.velocity, contacts ) );
		}
	}
}
