/*
 * Builds the whole example scene in code and returns the objects tests need to reach. Everything
 * goes under one root that is inactive while it is built. The root holds the camera, the score and
 * evaluation objects, and the MechanicEnv with the first track section. Characters, the bonus and
 * the later sections go under a Prefabs holder that stays inactive even after the root is
 * activated. Build wires the references between them: the env to its prefabs, sections to their
 * successors by exit ID, and spawners to the prefabs they copy. Every helper creates objects
 * through Make.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds in code what the game's scene file would hold, under an inactive root, so activating the
/// root loads it as Unity loads a scene. Prefabs stay under an inactive holder and never wake.
/// </summary>
public class SceneBuilder
{
	/// <summary>
	/// Inactive on return from Build; everything else hangs under it, so activating it starts the
	/// whole scene at once.
	/// </summary>
	public GameObject m_Root;
	public GameObject m_Camera;
	/// <summary>
	/// Sits under the env's section containers, so it goes live with the root; the other two
	/// sections sit under the inactive Prefabs holder.
	/// </summary>
	public Section m_FirstSection;
	public Section m_ForkSection;	// prefab
	public Section m_StraightSection;	// prefab

	public static SceneBuilder Build()
	{
		SceneBuilder s = new SceneBuilder();
		s.m_Root = new GameObject( "Scene" );
		// Deactivated before any child is added, so components added below do not wake while their
		// fields are still being filled in.
		s.m_Root.SetActive( false );
		Transform tPrefabs = Make( "Prefabs", s.m_Root.transform, Vector3.zero ).transform;
		tPrefabs.gameObject.SetActive( false );

		s.m_Camera = Make( "Camera", s.m_Root.transform, Vector3.zero );
		GameCamera cam = s.m_Camera.AddComponent<GameCamera>();
		cam.m_RunnerFrom = new Vector3( 0f, 3f, -6f );
		cam.m_RunnerTo = new Vector3( 0f, 1f, 6f );
		cam.m_BallFrom = new Vector3( 0f, 4f, -8f );
		cam.m_BallTo = new Vector3( 0f, 0f, 10f );
		cam.m_FromLocalScaleX = cam.m_ToLocalScaleX = 0.5f;
		cam.m_Smoothing = 0.8f;
		Make( "EvalSystem", s.m_Root.transform, Vector3.zero ).AddComponent<EvalSystem>();
		Make( "HUD", s.m_Root.transform, Vector3.zero ).AddComponent<HUD>();

		MechanicBase mb = Make( "MechanicBase", tPrefabs, Vector3.zero ).AddComponent<MechanicBase>();
		// With five lanes, the wall spawned at the end of Build covers x from -4 to 4.
		mb.m_Settings.m_LaneCount = 5;
		mb.m_Settings.m_JumpHeight = 2f;
		mb.m_Settings.m_RollTime = 0.6f;
		// Only bit 0 is set, so the mask selects layer 0 alone.
		mb.m_Settings.m_EnvLayerMask = 1;

		// Player adds the PathTracker that its own Tracker call needs; the two vectors become the
		// runner's acceleration and velocity limits, 4 and 8 on z.
		GameObject goRunner = Player( "Runner", tPrefabs, new Vector3( 20f, 10f, 4f ), new Vector3( 6f, 4f, 8f ) );
		// root is 1 unit up and the feet are 0.95 below it, so each foot rests at y 0.05 in runner
		// space, 0.03 above its shadow at 0.02.
		Transform tRoot = Make( "root", goRunner.transform, new Vector3( 0f, 1f, 0f ) ).transform;
		Transform tLeftFoot = Make( "L_foot", tRoot, new Vector3( -0.15f, -0.95f, 0f ) ).transform;
		Make( "R_foot", tRoot, new Vector3( 0.15f, -0.95f, 0f ) );
		// The collider spans from root, raised 0.8 by Collider's offset to y 1.8, down to the left
		// foot.
		Collider( goRunner, tRoot, tLeftFoot );
		Transform tShadow = Make( "Shadow", goRunner.transform, Vector3.zero ).transform;
		tShadow.gameObject.AddComponent<RunnerShadow>();
		Make( "MainShadow", tShadow, new Vector3( 0f, 0.02f, 0f ) );
		Make( "LeftFootShadow", tShadow, new Vector3( -0.15f, 0.02f, 0f ) );
		Make( "RightFootShadow", tShadow, new Vector3( 0.15f, 0.02f, 0f ) );

		GameObject goFootball = Make( "Football", tPrefabs, Vector3.zero );
		goFootball.AddComponent<PathTracker>();
		goFootball.AddComponent<AIPath>();
		goFootball.tag = "Ball";

		GameObject goDefender = Make( "Defender", tPrefabs, Vector3.zero );
		goDefender.AddComponent<Defender>();
		// Tracker finds the PathTracker through GetComponent, so one must already be on the
		// object. A yaw of 180 degrees turns the defender to face -z, against the +z direction the
		// sections run.
		Tracker( goDefender, new Vector3( 6f, 6f, 8f ), new Vector3( 2f, 2f, 4f ) ).m_Rotation = new Vector3( 0f, 180f, 0f );
		GameObject goBlocker = Make( "Blocker", tPrefabs, Vector3.zero );
		goBlocker.AddComponent<Blocker>();
		Tracker( goBlocker, new Vector3( 6f, 6f, 6f ), new Vector3( 2f, 2f, 3f ) );
		GameObject goReceiver = Player( "Receiver", tPrefabs, new Vector3( 8f, 8f, 8f ), new Vector3( 4f, 4f, 6f ) );
		goReceiver.AddComponent<Receiver>();
		// The receiver's collider spans from its Head, one unit up and raised 0.8 more, down to
		// the receiver's own origin.
		Collider( goReceiver, Make( "Head", goReceiver.transform, Vector3.up ).transform, goReceiver.transform );

		GameObject goFan = Make( "Fan", tPrefabs, Vector3.zero );
		goFan.AddComponent<Animator>();
		GameObject goHelper = Make( "Helper", tPrefabs, Vector3.zero );
		AnimatorHelper helper = goHelper.AddComponent<AnimatorHelper>();
		goHelper.AddComponent<Animator>();
		Tracker( goHelper, new Vector3( 0f, 0f, 4f ), new Vector3( 0f, 0f, 3f ) );
		helper.m_InterceptTimeToStop = 1.5f;
		// The fan is not given to any spawner; it is the prefab the helper places under its Seat
		// child, with the animator state named here.
		helper.m_SpecialCharacters.Add( new SpecialCharacter { m_Prefab = goFan, m_Parent = Make( "Seat", goHelper.transform, Vector3.up ).transform, m_AnimatorState = "cheer" } );

		GameObject goBonus = Make( "Bonus", tPrefabs, Vector3.zero );
		BonusTrigger bonus = goBonus.AddComponent<BonusTrigger>();
		bonus.m_BonusName = "BONUS";
		bonus.m_Points = 500;
		bonus.m_Sound = "bonus";

		// The first section is authored in the scene; the ones after it are prefabs.
		GameObject goEnv = Make( "MechanicEnv", s.m_Root.transform, Vector3.zero );
		MechanicEnv env = goEnv.AddComponent<MechanicEnv>();
		// Section objects go under Sections and their path markers under EnvSections, as two
		// separate trees.
		env.m_SectionContainer = Make( "Sections", goEnv.transform, Vector3.zero ).transform;
		env.m_EnvSectionContainer = Make( "EnvSections", goEnv.transform, Vector3.zero ).transform;
		env.m_MechanicBase = mb.gameObject;
		env.m_Runner = goRunner;
		env.m_Football = goFootball;
		env.m_Defender = goDefender;
		env.m_Blocker = goBlocker;
		env.m_PoolPreloaders = new List<GameObject> { goDefender, goBlocker };

		s.m_FirstSection = Straight( "SectionA", "A", env.m_SectionContainer, env.m_EnvSectionContainer );
		// B gets an empty exit ID because its plain exit marker becomes the fork below; its real
		// exits are the L and R markers.
		s.m_ForkSection = Straight( "SectionB", "", tPrefabs, tPrefabs );
		s.m_StraightSection = Straight( "SectionC", "C", tPrefabs, tPrefabs );
		env.m_FirstSection = s.m_FirstSection;
		// Successors are matched by exit ID: A's exit leads to B, B's L exit to C, and C's exit
		// back to B, so the track alternates B and C.
		Next( s.m_FirstSection, "A", s.m_ForkSection );
		Next( s.m_ForkSection, "L", s.m_StraightSection );
		Next( s.m_StraightSection, "C", s.m_ForkSection );

		// Section B forks 20 units in: the left branch wants the runner left of the centre lane.
		PathMarker pmFork = s.m_ForkSection.m_EnvSection.m_Next[0];
		pmFork.name = "Fork";
		pmFork.transform.localPosition = new Vector3( 0f, 0f, 20f );
		// Both branch markers are children of B's pm0, so they sit 40 units from the section
		// start. The entry ID names the branch for a qualifier, and the exit ID picks the next
		// section; taking Left places C at B's position plus (-6, 0, 40).
		pmFork.m_Next.Add( Marker( "Left", pmFork.transform.parent, new Vector3( -6f, 0f, 40f ), "left", "L" ) );
		pmFork.m_Next.Add( Marker( "Right", pmFork.transform.parent, new Vector3( 6f, 0f, 40f ), "right", "R" ) );
		// The two ranges meet at -0.5, so a lane offset of 0 lies only in the right range.
		s.m_ForkSection.m_BranchQualifiers.Add( Qualifier( "left", -2f, -0.5f ) );
		s.m_ForkSection.m_BranchQualifiers.Add( Qualifier( "right", -0.5f, 2f ) );

		// Entry takes target x, target z, how far past the target the spawn starts, and a fill
		// count. For example, the defenders meet at z 30 and start 10 beyond it.
		Spawner( s.m_FirstSection, "Defenders", goDefender, Entry( 0f, 30f, 10f, 0 ) );
		Spawner( s.m_FirstSection, "Blockers", goBlocker, Entry( -2f, 20f, 0f, 0 ) );
		Spawner( s.m_FirstSection, "Receivers", goReceiver, Entry( 4f, 12f, 0f, 0 ) );
		Spawner( s.m_FirstSection, "Helpers", goHelper, Entry( -4f, 25f, 8f, 0 ) );
		Spawner( s.m_FirstSection, "Bonus", goBonus, Entry( 0f, 20f, 0f, 0 ) );
		// A wall across all five lanes: the first entry and its three fills, then the last entry.
		Spawner( s.m_ForkSection, "Wall", goDefender, Entry( -4f, 5f, 10f, 3 ), Entry( 4f, 5f, 10f, 0 ) );
		return s;
	}

	/// <summary>
	/// The object is parented before its local position is set. The parent setter keeps the world
	/// pose, so a position set first would be shifted on reparenting.
	/// </summary>
	static GameObject Make( string sName, Transform parent, Vector3 vLocalPos )
	{
		GameObject go = new GameObject( sName );
		go.transform.parent = parent;
		go.transform.localPosition = vLocalPos;
		return go;
	}

	static PathTrackerState Tracker( GameObject go, Vector3 vMaxAcc, Vector3 vMaxVel )
	{
		// The state is returned so a caller can go on setting fields, as the defender's m_Rotation
		// is set.
		PathTrackerState state = go.GetComponent<PathTracker>().m_InitialState;
		state.m_MaxAcc = vMaxAcc;
		state.m_MaxVel = vMaxVel;
		state.m_PathAlignStrength = 180f;
		return state;
	}

	// A character that can carry the ball and become the runner.
	static GameObject Player( string sName, Transform parent, Vector3 vMaxAcc, Vector3 vMaxVel )
	{
		GameObject go = Make( sName, parent, Vector3.zero );
		go.AddComponent<PathTracker>();
		go.AddComponent<Rigidbody>();
		// Every player gets a BallProp child at (0.3, 1.2, 0.2), the transform the ball is
		// parented to while that player holds it.
		go.AddComponent<Player>().m_BallProp = Make( "BallProp", go.transform, new Vector3( 0.3f, 1.2f, 0.2f ) ).transform;
		// This must come after AddComponent<PathTracker>, because Tracker finds the tracker
		// through GetComponent.
		Tracker( go, vMaxAcc, vMaxVel );
		return go;
	}

	static void Collider( GameObject go, Transform tEnd1, Transform tEnd2 )
	{
		ColliderControl cc = Make( "Collider", go.transform, Vector3.zero ).AddComponent<ColliderControl>();
		cc.m_End1 = tEnd1;
		// End1 is raised 0.8 for every collider, whatever transform is passed in.
		cc.m_End1Offset = new Vector3( 0f, 0.8f, 0f );
		cc.m_End2 = tEnd2;
	}

	static PathMarker Marker( string sName, Transform parent, Vector3 vLocalPos, string sEntryID, string sExitID )
	{
		PathMarker pm = Make( sName, parent, vLocalPos ).AddComponent<PathMarker>();
		pm.m_EntryID = sEntryID;
		pm.m_ExitID = sExitID;
		return pm;
	}

	// A section whose env path runs 40 units straight ahead to an exit marker.
	static Section Straight( string sName, string sExitID, Transform sectionParent, Transform envParent )
	{
		// pm0 has empty entry and exit IDs; only its Exit child carries the section's exit ID.
		PathMarker pm0 = Marker( sName + "Env", envParent, Vector3.zero, "", "" );
		// Because Exit is a child of pm0, it stays 40 units ahead of wherever the section's path
		// starts.
		pm0.m_Next.Add( Marker( "Exit", pm0.transform, new Vector3( 0f, 0f, 40f ), "", sExitID ) );
		Section section = Make( sName, sectionParent, Vector3.zero ).AddComponent<Section>();
		section.m_EnvSection = pm0;
		return section;
	}

	static void Next( Section section, string sExitID, Section next )
	{
		// Appends, so a section can list several exits, each matched by its exit ID.
		section.m_SectionNexts.Add( new SectionNext { m_ExitID = sExitID, m_Section = next } );
	}

	static EvalList Qualifier( string sID, float fMinLane, float fMaxLane )
	{
		// Holds one RunnerLane element with the given range; the list's ID matches a fork marker's
		// entry ID.
		EvalList.EvalElement lane = new EvalList.EvalElement { m_Type = eEvalType.RunnerLane, m_Min = fMinLane, m_Max = fMaxLane };
		return new EvalList { m_ID = sID, m_EvalElements = new List<EvalList.EvalElement> { lane } };
	}

	static SpawnEntry Entry( float fX, float fZ, float fAhead, int nFill )
	{
		// Only x and z of the target are set; the origin lies straight ahead on the path axis by
		// fAhead.
		return new SpawnEntry { m_Target = new Vector3( fX, 0f, fZ ), m_Origin = new Vector3( 0f, 0f, fAhead ), m_Fill = nFill };
	}

	static void Spawner( Section section, string sName, GameObject prefab, params SpawnEntry[] entries )
	{
		// The spawner is a child of the section, so it comes and goes with it; tests find it by
		// this name.
		Spawner spawner = Make( sName, section.transform, Vector3.zero ).AddComponent<Spawner>();
		spawner.m_Prefabs.Add( prefab );
		spawner.m_SpawnEntries.AddRange( entries );
	}
}
