/*
 * Tests for path-point callbacks, qualifier scores, section and branch choice, tethers, lanes,
 * intercept timing, scoring, round restarts, motion helpers and Snuid equality. Most tests start
 * with Game.Load, which puts the runner on a fresh path. Game.Run, RunTo and Program.Frame then
 * advance that shared scene, so each step sees the state left by the step before it. Game.Shown
 * collects the text output that the later tests check against.
 */
using System.Collections.Generic;
using UnityEngine;
using Wellezo.Dravalin.Services.Common;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// The second key of 4 clashes with the first, so AddPathPointCallback shifts its ref argument
	/// to AIUtils.NextBigger(4). The test keeps that shifted key so it can remove the callback
	/// again.
	/// </summary>
	[Fact]
	public void PathPointKeysStayUniqueAndFireOnlyUpToTheTether()
	{
		Game.Load();
		List<string> fired = new List<string>();
		SortedDictionary<float, PathTracker.PathPointCrossed> list = new SortedDictionary<float, PathTracker.PathPointCrossed>();
		float fLate = 7f, fFirst = 4f, fSecond = 4f, fEarly = 3f;
		PathTracker.AddPathPointCallback( ref fLate, () => fired.Add( "late" ), list );
		PathTracker.AddPathPointCallback( ref fFirst, () => fired.Add( "first" ), list );
		PathTracker.AddPathPointCallback( ref fSecond, () => fired.Add( "second" ), list );
		PathTracker.AddPathPointCallback( ref fEarly, () => fired.Add( "early" ), list );
		Assert.Equal( 4f, fFirst );
		Assert.Equal( AIUtils.NextBigger( 4f ), fSecond );

		PathTracker.RemovePathPointCallback( fSecond, list );
		// Keys the tether has reached fire in ascending order and leave the list. Key 7 lies
		// beyond the tether after a fresh load, so it stays.
		Game.Runner.ProcessPathPointCallbacks( list );
		Assert.Equal( new[] { "early", "first" }, fired );
		Assert.Equal( new[] { 7f }, list.Keys );
	}

	/// <summary>
	/// The lane value lies in [-0.5, 0.5] and adds 2. The distance lies outside [100, 200] and
	/// subtracts its default weight, giving 2 − 1 = 1.
	/// </summary>
	[Fact]
	public void QualifierScoreAddsWeightsInRangeAndSubtractsTheOthers()
	{
		Game.Load();
		EvalList.EvalElement inLane = new EvalList.EvalElement { m_Type = eEvalType.RunnerLane, m_Min = -0.5f, m_Max = 0.5f, m_Weight = 2f };
		EvalList.EvalElement farOn = new EvalList.EvalElement { m_Type = eEvalType.RunnerDistance, m_Min = 100f, m_Max = 200f };
		EvalList list = new EvalList { m_EvalElements = new List<EvalList.EvalElement> { inLane, farOn } };
		Assert.Equal( 1f, list.GetScore() );
	}

	[Fact]
	public void SectionsPickTheNextByExitIDAndTheBranchByBestScore()
	{
		SceneBuilder s = Game.Build();
		s.m_ForkSection.m_SectionNexts.Add( new SectionNext { m_ExitID = "R", m_Section = s.m_FirstSection } );
		Assert.True( s.m_ForkSection.PickNextSection( "L" ) == s.m_StraightSection );
		Assert.True( s.m_ForkSection.PickNextSection( "R" ) == s.m_FirstSection );
		Section other = s.m_ForkSection.PickNextSection( "none" );
		Assert.True( other == s.m_StraightSection || other == s.m_FirstSection );

		Game.Load( s );
		Section fork = null;
		foreach( Section sec in Object.FindObjectsOfType( typeof( Section ) ) ) if( sec.name == "SectionB" ) fork = sec;
		Segment toFork = fork.pm0.segments[0];
		// The runner is in the centre lane: "right" scores +1, "left" -1.
		Assert.Equal( "right", fork.PickNextSegment( toFork, null ).pm1.m_EntryID );
		// Moving two lanes left of centre flips the scores, and running a second makes the change
		// count before the branch is picked again.
		Game.Runner.IncLane( -2 );
		Game.Run( 1f );
		Assert.Equal( "left", fork.PickNextSegment( toFork, null ).pm1.m_EntryID );
	}

	[Fact]
	public void TetherTurnsInvalidOffEitherEndOfThePath()
	{
		Game.Load();
		// Moving back 2 from 1 leaves the start of the path, and moving on 50 from 70 leaves its
		// end.
		Tether back = new Tether( Game.Runner.tether, 1f, 2 );
		Assert.True( back.Valid );
		back.Move( -2f );
		Assert.False( back.Valid );

		Tether ahead = new Tether( Game.Runner.tether, 70f, 2 );
		Assert.True( ahead.Valid );
		ahead.Move( 50f );
		Assert.False( ahead.Valid );
	}

	[Fact]
	public void LanesMapToXAndLaneChangesStopAtTheOuterLanes()
	{
		Game.Load();
		Tether t = Game.Runner.tether;
		// Lanes lie 2 apart with lane 2 at x 0, so x = (lane − 2) × 2. Then −3.1 maps to −1.55 + 2
		// = 0.45 and rounds to lane 0.
		Assert.Equal( -4f, t.LaneToX( 0 ) );
		Assert.Equal( 4f, t.LaneToX( 4 ) );
		Assert.Equal( 0, t.XToLane( -3.1f ) );
		// 0.5 past a lane rounds to the even one.
		Assert.Equal( 2, t.XToLane( 1f ) );

		// IncLane clamps the target lane: −3 from centre stops at 0, and +9 stops at 4.
		Game.Runner.IncLane( -3 );
		Assert.Equal( 0, Game.Runner.LaneTarget() );
		Game.Runner.IncLane( 9 );
		Assert.Equal( 4, Game.Runner.LaneTarget() );
	}

	[Fact]
	public void InterceptTimeHandlesEqualSpeedsAndTrackersBehind()
	{
		Game.Load();
		// When the velocities match, the gap never closes and the result is float.MaxValue. A
		// matched tracker behind gives float.MinValue, and one dropping further back gives
		// MaxValue again.
		PathTracker ahead = Game.Spawned<PathTracker>( "Defenders" );
		ahead.ApplyImpulse( Game.Runner.LinearVel - ahead.LinearVel );
		Assert.Equal( float.MaxValue, ahead.CalcTimeToIntercept() );

		PathTracker behind = PathTracker.Create( MechanicEnv.Get.m_Defender, new Vector3( 0f, 0f, 2f ) );
		behind.ApplyImpulse( Game.Runner.LinearVel - behind.LinearVel );
		Assert.Equal( float.MinValue, behind.CalcTimeToIntercept() );
		behind.ApplyImpulse( new Vector3( 0f, 0f, -1f ) );
		Assert.Equal( float.MaxValue, behind.CalcTimeToIntercept() );
		ahead.ApplyImpulse( new Vector3( 0f, 0f, -10f ) );
		// Once ahead slows by 10, (39 − 5) / 10 = 3.4 s is expected, to two places.
		Assert.Equal( ( 39f - 5f ) / 10f, ahead.CalcTimeToIntercept(), 2 );
	}

	[Fact]
	public void ReceiverAnswersMinusOneWhenThePassComesTooSoon()
	{
		Game.Load();
		Receiver receiver = Game.Spawned<Receiver>( "Receivers" );
		// CalcIntercept(0, 50) returns the −1 meant for a pass that comes too soon.
		Assert.Equal( -1f, receiver.CalcIntercept( 0, 50f ) );
	}

	[Fact]
	public void TiedScoreSharesTheBestRank()
	{
		Game.Load();
		// Each round waits up to 1000 frames for its nth "Rank" line, then runs 3.5 s more. The
		// output is cut at the last whistle so that the tail before it can be checked.
		for( int nRound = 1; nRound <= 2; nRound++ )
		{
			for( int i = 0; i < 1000 && Game.Count( "Rank" ) < nRound; i++ ) Program.Frame();
			Program.Run( 3.5f );
		}
		Assert.EndsWith( "Score: 700\nRank: 1 of 2\nHigh Score: 700\n", Game.Shown.Substring( 0, Game.Shown.LastIndexOf( "[audio] whistle" ) ) );
	}

	[Fact]
	public void RoundAfterTheFirstSectionWasPassedBuildsItsPathAfresh()
	{
		Game.Load();
		// A collision with a backward normal ends the round, and 4.1 s later "Ready!" shows. The
		// next round's SectionB must then hold 5 wall children.
		Game.RunTo( 100f );
		Vector3 vRunner = Game.Runner.transform.position;
		ContactPoint[] contacts = { new ContactPoint( vRunner + Vector3.up, new Vector3( 0f, 0f, -1f ) ) };
		Game.Runner.SendMessage( "OnCollisionEnter", new Collision( new Vector3( 0f, 0f, -10f ), contacts ) );
		Game.Run( 4.1f );
		Assert.EndsWith( "Ready!\n", Game.Shown );

		Game.RunTo( 46f );
		Section section = Game.Runner.tether.subSegment.segmentParent.pm0.parentSection;
		Assert.Equal( "SectionB", section.name );
		Assert.Equal( 5, section.transform.Find( "Wall" ).childCount );
	}

	[Fact]
	public void MotionHelpersSolveArriveAndCurve()
	{
		// x² − 3x + 2 has roots 2 and 1, listed larger first, and x² + 1 has none. With a = 0 the
		// linear 2x − 4 gives 2.
		Assert.Equal( new[] { 2f, 1f }, AIUtils.SolveQuadratic( 1f, -3f, 2f ) );
		Assert.Empty( AIUtils.SolveQuadratic( 1f, 0f, 1f ) );
		Assert.Equal( new[] { 2f }, AIUtils.SolveQuadratic( 0f, 2f, -4f ) );

		// Full speed far from the target, braking near it, never past the limit.
		Assert.Equal( 8f, AIUtils.CalcAcc( 100f, 0f, 8f, 4f, 0.02f ) );
		Assert.Equal( -8f, AIUtils.CalcAcc( 0.5f, 4f, 8f, 4f, 0.02f ) );
		Assert.Equal( -8f, AIUtils.CalcAcc( -100f, 0f, 8f, 4f, 0.02f ) );
		// Up to 4 a second in half a second, then a unit at that speed.
		Assert.InRange( AIUtils.CalcTime( 4f, 0f, 8f, 4f, 2f ), 0.72f, 0.8f );
		// With zero acceleration as the third argument, a runner at rest never arrives.
		Assert.Equal( float.MaxValue, AIUtils.CalcTime( 4f, 0f, 0f, 4f, 2f ) );

		// Spline is a cubic Hermite curve from point 0 to point 2, with points 1 and 3 as
		// tangents. At t = 0.5 the weights 0.5, 0.125, 0.5 and −0.125 give (0.5, 0, 0.125). The
		// results are compared as strings.
		Vector3[] spline = { Vector3.zero, Vector3.forward * 2f, Vector3.right, Vector3.forward };
		Assert.Equal( Vector3.right.ToString(), AIUtils.Spline( 1f, spline ).ToString() );
		Assert.Equal( new Vector3( 0.5f, 0f, 0.125f ).ToString(), AIUtils.Spline( 0.5f, spline ).ToString() );
	}

	[Fact]
	public void SnuidsAreEqualByTheirText()
	{
		// Equality is case-sensitive on the text. An empty Snuid equals one built from null, and
		// neither equals a plain string.
		Assert.True( new Snuid( "a1" ) == new Snuid( "a1" ) );
		Assert.True( new Snuid( "a1" ) != new Snuid( "A1" ) );
		Assert.Equal( new Snuid(), new Snuid( null ) );
		Assert.False( new Snuid( "a1" ).Equals( "a1" ) );
		Assert.Equal( "not set", new Snuid().ToString() );
	}
}
