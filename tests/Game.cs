using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Loads the example's scene afresh for a test, runs frames and reads what the console shows.
/// </summary>
static class Game
{
	static StringWriter m_Out;

	public static string Shown { get { return m_Out.ToString(); } }

	public static PathTracker Runner { get { return MechanicBase.Get.BasePathTracker; } }

	/// <summary>
	/// Builds the scene; the test may change it before Load activates it.
	/// </summary>
	public static SceneBuilder Build()
	{
		Engine.Reset();
		// A fresh process would start this static at 0; earlier tests leave it further on.
		typeof( Spawner ).GetField( "m_sfPathTrigger", BindingFlags.NonPublic | BindingFlags.Static ).SetValue( null, 0f );
		UnityEngine.Random.InitState( 7 );
		m_Out = new StringWriter();
		Console.SetOut( m_Out );
		return SceneBuilder.Build();
	}

	// The scene loads and plays its first frame, as the example does.
	public static SceneBuilder Load( SceneBuilder s = null )
	{
		s = s ?? Build();
		s.m_Root.SetActive( true );
		Program.Frame();
		return s;
	}

	// Frames without the host's collisions, so nothing tackles the runner.
	public static void Run( float fSeconds )
	{
		for( int i = Mathf.RoundToInt( fSeconds / Time.fixedDeltaTime ); i > 0; i-- ) Engine.Step();
	}

	public static void RunTo( float fDistance )
	{
		for( int i = 0; Runner.TetherDistance < fDistance; i++ )
		{
			Assert.True( i < 5000, "the runner never reached " + fDistance );
			Engine.Step();
		}
	}

	public static T Spawned<T>( string sSpawner ) where T : Component
	{
		foreach( Spawner sp in UnityEngine.Object.FindObjectsOfType( typeof( Spawner ) ) )
			if( sp.name == sSpawner ) return sp.GetComponentInChildren<T>();
		return null;
	}

	public static int Count( string sText )
	{
		int n = 0;
		for( int i = Shown.IndexOf( sText ); i >= 0; i = Shown.IndexOf( sText, i + 1 ) ) n++;
		return n;
	}
}
