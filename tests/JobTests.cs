/*
 * Drives the example scene end to end, one fact per game behaviour. Each test loads the scene
 * through Game, or builds it, changes it and then loads it. It then advances time in seconds or
 * moves the runner a distance along the track. Input comes from events raised on EventSystem. Each
 * test asserts on component state and on Game.Shown, a text log of score labels, messages and
 * audio cues in which order matters. Game.Load returns the SceneBuilder so a test can reach the
 * camera and section objects directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Wellezo.ZAP.Unity;
using Xunit;

/// <summary>
/// One test a job, each from the example's scene as the game itself joins its parts.
/// </summary>
public class JobTests
{
	[Fact]
	public void RoundStartSetsUpTheRunnerWithTheBall()
	{
		SceneBuilder s = Game.Load();

		GameObject runner = MechanicBase.Get.Runner;
		// SceneBuilder never sets this tag on the Runner, so the round start must have given it.
		Assert.Equal( "Runner", runner.tag );
		Assert.True( RunnerControl.Get.gameObject == runner );
		Assert.True( Section.first == s.m_FirstSection );
		Assert.Equal( 5f, Game.Runner.TetherDistance, 3 );
		Assert.True( MechanicEnv.goFootball.transform.parent == runner.GetComponent<Player>().m_BallProp );
		Assert.True( Vector3.Distance( s.m_Camera.transform.position, runner.transform.position ) < 8f );
		// The log order shows the music and whistle cues before the first score label and the
		// Ready message.
		Assert.StartsWith( "[audio] music playlist\n[audio] whistle\nScore: 0\nReady!\n", Game.Shown );
	}

	[Fact]
	public void RunnerFollowsThePathIntoTheNextSectionFasterAndFaster()
	{
		SceneBuilder s = Game.Load();
		Game.Run( 1f );
		float fEarlySpeed = Game.Runner.LinearVel.z;
		// 45 is past the end of the first section's 40-unit path, so the runner's segment must
		// begin in a later section.
		Game.RunTo( 45f );

		Assert.True( Game.Runner.LinearVel.z > fEarlySpeed );
		Assert.True( Game.Runner.tether.subSegment.segmentParent.pm0.parentSection != s.m_FirstSection );
		Vector3 vBehind = Game.Runner.transform.position - s.m_Camera.transform.position;
		Assert.InRange( vBehind.z, 2f, 8f );

		// A banked bend: each rotation along it faces the way the path goes.
		PathMarker pmFrom = new GameObject( "From" ).AddComponent<PathMarker>();
		PathMarker pmTo = new GameObject( "To" ).AddComponent<PathMarker>();
		pmTo.transform.position = new Vector3( 20f, 0f, 20f );
		pmTo.transform.rotation = Quaternion.Euler( new Vector3( 0f, 90f, 45f ) );
		List<SubSegment> subs = new Segment( null, pmFrom, pmTo ).m_SubSegments;
		// Each subsegment's rot1 forward must point along the mean of its own direction and the
		// next one's, a dot product of at least 0.9998; the last subsegment has no next and is
		// skipped.
		for( int i = 0; i + 1 < subs.Count; i++ )
			Assert.InRange( Vector3.Dot( subs[i].rot1 * Vector3.forward, ( subs[i].ray.direction + subs[i + 1].ray.direction ).normalized ), 0.9998f, 1.0001f );
	}

	[Fact]
	public void EveryTenUnitsScoresAHundredAndRaisesTheSpeed()
	{
		SceneBuilder s = Game.Build();
		// The bonus spawner is turned off before loading so that its 500 points do not mix with
		// the hundreds checked here.
		s.m_FirstSection.transform.Find( "Bonus" ).gameObject.SetActive( false );
		Game.Load( s );
		// 35.5 units passes three ten-unit marks, 10, 20 and 30, hence scores of 100 to 300.
		Game.RunTo( 35.5f );

		Assert.Contains( "Score: 0\nReady!\nScore: 100\nScore: 200\nScore: 300\n", Game.Shown );
		// The scene gives the runner z limits of 8 on velocity and 4 on acceleration, so three
		// raises of 0.1 give 8.3 and 4.3.
		Assert.Equal( 8.3f, Game.Runner.LinearVelMaxZ, 3 );
		Assert.Equal( 4.3f, Game.Runner.LinearAccMaxZ, 3 );
	}

	[Fact]
	public void PathTakesTheForkOnTheRunnersSideAndGrowsByExitID()
	{
		SceneBuilder s = Game.Load();
		EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeLeft ) );
		// The two left swipes land before the fork 20 units into section B, whose left qualifier
		// wants a lane offset of -2 to -0.5.
		Game.Run( 0.2f );
		EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeLeft ) );
		Game.RunTo( 70f );

		Section fork = Game.Runner.tether.subSegment.segmentParent.pm0.parentSection;
		Assert.Equal( "SectionB", fork.name );
		// Section A's exit, 40 units ahead, places B at z 40.
		Assert.Equal( new Vector3( 0f, 0f, 40f ).ToString(), fork.transform.position.ToString() );
		Assert.Equal( "left", Game.Runner.tether.subSegment.segmentParent.pm1.m_EntryID );

		Game.RunTo( 95f );
		Section next = Game.Runner.tether.subSegment.segmentParent.pm0.parentSection;
		Assert.Equal( "SectionC", next.name );
		// B at z 40 plus the Left marker's (-6, 0, 40) places C at (-6, 0, 80).
		Assert.Equal( new Vector3( -6f, 0f, 80f ).ToString(), next.transform.position.ToString() );
		Assert.False( s.m_FirstSection.gameObject.activeSelf );

		// All sections go, the last one too, which has no destruction distance yet.
		System.Threading.Thread destroy = new System.Threading.Thread( Section.DestroyAll ) { IsBackground = true };
		// DestroyAll runs on a background thread joined with a 5-second limit. If it never
		// returns, the test fails instead of hanging, and the stray thread does not keep the
		// process alive.
		destroy.Start();
		Assert.True( destroy.Join( 5000 ) );
		Assert.Empty( Object.FindObjectsOfType( typeof( Section ) ) );
	}

	[Fact]
	public void SwipesChangeLaneJumpAndRoll()
	{
		Game.Load();
		Animator animator = Game.Runner.GetComponent<Animator>();
		foreach( eGestureType g in new[] { eGestureType.raw_SwipeLeft, eGestureType.raw_SwipeLeft, eGestureType.raw_SwipeLeft } )
		{
			EventSystem.Raise( new InputGestureEvent( g ) );
			Game.Run( 0.5f );
		}
		Assert.Equal( 0, Game.Runner.Lane() );
		EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeRight ) );
		Game.Run( 0.5f );
		Assert.Equal( 1, Game.Runner.Lane() );

		EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeUp ) );
		// UpDown is 1 during a jump and back to 0 by 0.4 seconds after the swipe.
		Game.Run( 0.1f );
		Assert.Equal( 1, animator.GetInteger( "UpDown" ) );
		Game.Run( 0.3f );
		Assert.Equal( 0, animator.GetInteger( "UpDown" ) );
		EventSystem.Raise( new InputGestureEvent( eGestureType.raw_SwipeDown ) );
		// A roll shows -1 and is back to 0 after 0.7 seconds in all, longer than the 0.6-second
		// roll time the scene sets.
		Game.Run( 0.1f );
		Assert.Equal( -1, animator.GetInteger( "UpDown" ) );
		Game.Run( 0.6f );
		Assert.Equal( 0, animator.GetInteger( "UpDown" ) );
	}

	[Fact]
	public void SpawnersPlaceTheirEntriesAndFillsInsideTheSection()
	{
		Game.Load();
		PathTracker defender = Game.Spawned<PathTracker>( "Defenders" );
		// Meet point at 30, spawned 10 further on but held one unit inside the 40-unit section.
		Assert.Equal( 39f, defender.TetherDistance, 3 );
		Assert.Equal( 30f, defender.Target.z, 3 );
		// The wall belongs to section B, which has spawned nothing at load; by 7 units along, it
		// has.
		Assert.Null( Game.Spawned<Defender>( "Wall" ) );

		Game.RunTo( 7f );
		List<string> wall = new List<string>();
		// Iterates the wall object's parent, so every sibling spawned with it is read, in child
		// order.
		foreach( Transform t in Game.Spawned<Defender>( "Wall" ).transform.parent ) wall.Add( t.GetComponent<PathTracker>().Target.ToString() );
		// B sits at z 40, so a target z of 5 becomes 45; the first entry, three fills and the last
		// entry give x -4 to 4 in steps of 2.
		Assert.Equal( new[] { "(-4.00, 0.00, 45.00)", "(-2.00, 0.00, 45.00)", "(0.00, 0.00, 45.00)", "(2.00, 0.00, 45.00)", "(4.00, 0.00, 45.00)" }, wall );

		Game.Run( 3f );
		// Three seconds later the defender has reached its meet point at 30.
		Assert.Equal( 30f, defender.TetherDistance, 1 );
		EventSystem.Raise( new RunnerDownEvent() );
		Assert.Equal( 10f, defender.StopAcc );
		EventSystem.Raise( new RestartGameEvent() );
		Game.Run( 0.02f );
		// Relies on a destroyed object comparing equal to null, as Unity objects do, one frame
		// after the restart.
		Assert.True( defender == null );
	}

	[Fact]
	public void SnapEngagesTheLineAndSendsTheReceiverWeaving()
	{
		Game.Load();
		Receiver receiver = Game.Spawned<Receiver>( "Receivers" );
		PathTracker route = receiver.GetComponent<PathTracker>();
		receiver.PathZTarget = 40f;
		EventSystem.Raise( new SnapGameEvent() );

		Assert.True( MechanicBase.Get.Snapped );
		Assert.True( Game.Spawned<Blocker>( "Blockers" ).GetComponent<Animator>().GetBool( "engage" ) );
		Assert.True( Game.Spawned<Defender>( "Defenders" ).GetComponent<Animator>().GetBool( "engage" ) );
		Assert.True( receiver.GetComponent<Animator>().GetBool( "snap" ) );
		List<int> lanes = new List<int> { route.LaneTarget() };
		// Runs at most 350 frames of 0.02 seconds, 7 seconds in all, and stops early if the
		// receiver is destroyed. The list keeps only changes of lane target, so it records the
		// order of lanes visited.
		for( int i = 0; i < 350 && receiver; i++ )
		{
			Game.Run( 0.02f );
			// Checks the receiver again in case the frame just run destroyed it.
			if( receiver && route.LaneTarget() != lanes[lanes.Count - 1] ) lanes.Add( route.LaneTarget() );
		}
		Assert.Equal( new[] { 4, 1, 4 }, lanes );
		Assert.True( route.TetherDistance > 50f );
	}

	[Fact]
	public void InterceptTimesReachTheAnimatorsAndTheHelperStops()
	{
		Game.Load();
		Assert.True( Game.Spawned<Defender>( "Defenders" ).GetComponent<Animator>().GetBool( "run" ) );
		AnimatorHelper helper = Game.Spawned<AnimatorHelper>( "Helpers" );
		// The fan is looked up under the helper's Seat child, where the scene's SpecialCharacter
		// entry puts it.
		Animator fan = helper.transform.Find( "Seat" ).GetComponentInChildren<Animator>();
		Assert.True( fan.GetBool( "cheer" ) );
		// The asserts pair a StopAcc of 0 with an intercept time above 1.5, the scene's
		// m_InterceptTimeToStop, and a StopAcc of 10 with a time below it.
		Game.Run( 0.5f );
		Assert.Equal( 0f, helper.StopAcc );
		// It keeps the side of the path it was spawned on.
		Assert.Equal( -4f, helper.tether.InverseTransformPos( helper.transform.position ).x, 2 );
		Assert.InRange( fan.GetFloat( "TimeToIntercept" ), 1.5f, 30f );

		Game.Run( 2f );
		Assert.Equal( 10f, helper.StopAcc );
		Assert.InRange( fan.GetFloat( "TimeToIntercept" ), 0f, 1.5f );
		// The helper's own animator receives the same intercept time as its field.
		Assert.Equal( helper.m_InterceptTime, helper.GetComponent<Animator>().GetFloat( "TimeToIntercept" ) );
		Game.Run( 0.5f );
		Assert.InRange( Game.Spawned<Defender>( "Defenders" ).m_InterceptTime, 0f, 2f );
	}

	[Fact]
	public void TackleEndsTheRoundShowsTheScoreAndRestarts()
	{
		Game.Load();
		GameObject runner = MechanicBase.Get.Runner;
		// Runs single frames, at most 500, until the first tackle cue appears in the log.
		for( int i = 0; i < 500 && Game.Count( "[audio] tackle" ) == 0; i++ ) Program.Frame();
		Assert.Equal( 1, runner.GetComponent<Animator>().GetInteger( "tackle" ) );

		// The rank screen is not up 0.9 seconds after the tackle but is by 1.1 seconds.
		Program.Run( 0.9f );
		Assert.DoesNotContain( "Rank", Game.Shown );
		Program.Run( 0.2f );
		// 700 is two ten-unit scores of 100 plus the first section's 500 bonus.
		Assert.EndsWith( "Score: 700\nRank: 1 of 1\nHigh Score: 700\n", Game.Shown );
		Program.Run( 3f );
		Assert.EndsWith( "[audio] whistle\nScore: 0\nReady!\n", Game.Shown );
		// The restart destroyed the old runner, and MechanicBase now holds a new one.
		Assert.True( runner == null );
		Assert.True( MechanicBase.Get.Runner );

		// One hit that touches in two places tackles once.
		Vector3 vRunner = MechanicBase.Get.Runner.transform.position;
		ContactPoint[] contacts = { new ContactPoint( vRunner + Vector3.up, -Vector3.forward ), new ContactPoint( vRunner + Vector3.up * 1.5f, -Vector3.forward ) };
		// Two contact points in one collision raise the tackle count from 1 to 2, not to 3.
		MechanicBase.Get.Runner.SendMessage( "OnCollisionEnter", new Collision( new Vector3( 0f, 0f, -10f ), contacts ) );
		Assert.Equal( 2, Game.Count( "[audio] tackle" ) );
	}

	[Fact]
	public void BonusTriggerPaysOnce()
	{
		Game.Load();
		// The bonus spawn target is at z 20, so 19.5 units stops just short of it.
		Game.RunTo( 19.5f );
		Assert.Equal( 0, Game.Count( "BONUS" ) );
		Game.RunTo( 40f );
		// In the log the bonus cue comes before the score of 600 and its message after it; the 100
		// and 700 on either side are ten-unit scores.
		Assert.Contains( "Score: 100\n[audio] bonus\nScore: 600\nBONUS! +500\nScore: 700\n", Game.Shown );
		Assert.Equal( 1, Game.Count( "BONUS" ) );
		Assert.Equal( 1, Game.Count( "[audio] bonus" ) );
	}

	[Fact]
	public void ReceiverRunsToThePassAndBecomesTheRunnerOnTheCatch()
	{
		Game.Load();
		Receiver receiver = Game.Spawned<Receiver>( "Receivers" );
		GameObject goReceiver = receiver.gameObject;
		receiver.PathZTarget = 40f;
		EventSystem.Raise( new SnapGameEvent() );
		Game.Run( 2f );

		// The play code's part: throw to lane 3 at 5 units a second.
		float fMeet = receiver.CalcIntercept( 3, 5f );
		float fFlight = goReceiver.GetComponent<PathTracker>().RelBaseZ / 5f;
		Assert.True( fMeet > goReceiver.GetComponent<PathTracker>().TetherDistance );
		AIPath ball = MechanicEnv.goFootball.GetComponent<AIPath>();
		// The ball is taken off the runner's BallProp before it is given its flight path.
		ball.transform.parent = null;
		ball.m_pPath.m_Points.Add( new PathPoint { m_fTime = 0f, m_vPos = ball.transform.position } );
		// The end point's y of 1.2 matches the BallProp height on every player, and the ball
		// reaches the meet z after fFlight seconds.
		ball.m_pPath.m_Points.Add( new PathPoint { m_fTime = fFlight, m_vPos = new Vector3( 2f, 1.2f, fMeet ) } );
		receiver.RunToCatch( 3, fMeet, ball );
		Game.Run( fFlight );

		Assert.Equal( 3, goReceiver.GetComponent<PathTracker>().Lane() );
		Assert.True( goReceiver.GetComponent<Animator>().GetBool( "catch" ) );
		Assert.True( Vector3.Distance( ball.transform.position, goReceiver.GetComponent<Player>().m_BallProp.position ) < 1.5f );
		goReceiver.SendMessage( "OnPassCatch" );
		Game.Run( 0.02f );

		Assert.True( MechanicBase.Get.Runner == goReceiver );
		Assert.True( RunnerControl.Get.gameObject == goReceiver );
		// Only the Receiver component is destroyed; its GameObject lives on as the runner.
		Assert.True( receiver == null );
		Assert.True( ball.transform.parent == goReceiver.GetComponent<Player>().m_BallProp );
		Assert.Contains( "[audio] catch", Game.Shown );
	}

	[Fact]
	public void ShadowsFollowTheFeetAndTheColliderSpansItsEnds()
	{
		Game.Load();
		Transform runner = Game.Runner.transform;
		Transform leftFoot = runner.Find( "root" ).Find( "L_foot" );
		// The left foot starts at y 0.05 in runner space and its shadow at 0.02, an offset of
		// -0.03. Moving the foot up 0.5 and forward 0.3 must keep that offset.
		leftFoot.localPosition += new Vector3( 0f, 0.5f, 0.3f );
		Game.Run( 0.5f );

		Transform shadow = runner.Find( "Shadow" ).Find( "LeftFootShadow" );
		Vector3 vFromFoot = runner.InverseTransformPoint( shadow.position ) - runner.InverseTransformPoint( leftFoot.position );
		Assert.Equal( new Vector3( 0f, -0.03f, 0f ).ToString(), vFromFoot.ToString() );
		Vector3 vMain = runner.InverseTransformPoint( runner.Find( "Shadow" ).Find( "MainShadow" ).position );
		// The main shadow does not follow the feet and stays at its built height.
		Assert.Equal( new Vector3( 0f, 0.02f, 0f ).ToString(), vMain.ToString() );

		Transform collider = runner.Find( "Collider" );
		// 1.8 is root's y of 1 plus the collider's End1 offset of 0.8.
		Vector3 vTop = runner.TransformPoint( new Vector3( 0f, 1.8f, 0f ) );
		Assert.Equal( Vector3.Distance( vTop, leftFoot.position ), collider.GetComponent<CapsuleCollider>().height, 3 );
		// The capsule's height is the distance between its two ends, and its centre is their
		// midpoint.
		Assert.Equal( ( ( vTop + leftFoot.position ) * 0.5f ).ToString(), collider.position.ToString() );

		// Turned off and on again, as a reused runner is, the shadows still follow.
		GameObject goShadow = runner.Find( "Shadow" ).gameObject;
		goShadow.SetActive( false );
		goShadow.SetActive( true );
		leftFoot.localPosition += new Vector3( 0f, 0f, 0.3f );
		Game.Run( 0.1f );
		vFromFoot = runner.InverseTransformPoint( shadow.position ) - runner.InverseTransformPoint( leftFoot.position );
		Assert.Equal( new Vector3( 0f, -0.03f, 0f ).ToString(), vFromFoot.ToString() );
	}

	[Fact]
	public void NativeAdMessagesReachTheirAdType()
	{
		Game.Build();
		GameObject go = new GameObject( "Ads" );
		go.AddComponent<NativeMessageReceiver>();
		// Each callback name comes out in the log as an ad type and an event with its string
		// argument, for example InterstitialAd and AdSkipped.
		go.SendMessage( "OnInterstitialAdSkipped", "ad 7" );
		go.SendMessage( "OnValidationComplete", "receipt 9" );
		go.SendMessage( "OnRewardedAdFailedToLoad", "no fill" );

		Assert.Equal( "[ads] InterstitialAd AdSkipped: ad 7\n[ads] Credit ValidationComplete with parameter: receipt 9\n" +
			"[ads] RewardedAd AdFailedToLoad: no fill\n", Game.Shown );
	}
}
