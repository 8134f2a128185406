/*
 * Holds global game settings and per-game state behind a singleton. NewGame creates a State and
 * enables updates. Assigning Runner tags it, ensures it has a RunnerControl, makes its PathTracker
 * the base tracker and attaches the ball. Setting the base tracker tethers it and, the first time,
 * registers the score and section callbacks. Each FixedUpdate processes the distance-keyed
 * callbacks against the base tracker, then calls TrackTransform with this transform. Lanes run
 * from 0 to lane count minus one, and base offsets are measured from their midpoint.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DebugProperties
{
    public bool m_Debug;
}

[Serializable]
public class Prefabs
{
    public Transform m_DynamicObjects;
}

[Serializable]
public class Settings
{
    public int m_LaneCount;
    public float m_JumpHeight;
    public float m_RollTime;
    public bool m_AllowDodgeInAir;
    public LayerMask m_EnvLayerMask;
	public float m_SpeedIncreaser = 0.1f;
}

/// <summary>
/// Mechanic base.
/// 
/// "Mechanic Base" refers to the path that defines the mechanic of the game.
/// 
/// Traditionally this path will never deviate or be loaded/unloaded.
/// </summary>
public class MechanicBase : MonoBehaviour
{
	#region Vars
	public DebugProperties m_DebugProperties;
	public Prefabs m_Prefabs;
    public Settings m_Settings;
	
    private State m_State;

    const float m_fSectionLead = 10.0f;
    const float m_fScoreDistance = 10.0f;
	#endregion

    #region Accessor
    public static DebugProperties GetDebugProperties { get { return Get.m_DebugProperties; } }

    public static Prefabs GetPrefabs { get { return Get.m_Prefabs; } }
    public static Settings GetSettings { get { return Get.m_Settings; } }

	public static MechanicBase Get{ get; private set; }
	
	public bool Snapped{ get{ return m_State.m_bSnapped; } private set{ m_State.m_bSnapped = value; } }
	public GameObject Runner{ get{ return m_State.Runner; } set{ m_State.Runner = value; } }
	public PathTracker BasePathTracker{ get{ return m_State.BasePathTracker; } set{ m_State.BasePathTracker = value; } }

	public static int MinLane { get {return 0;} }
	/// <summary>
	/// One past the last lane, because Random.Range's int form excludes its maximum.
	/// </summary>
	public static int MaxLaneP1 { get {return GetSettings.m_LaneCount; } }
	public static int MaxLane { get {return MaxLaneP1 - 1; } }
	public static int RandomLane { get { return UnityEngine.Random.Range( MinLane, MaxLaneP1 ); } }
	
	public static float LaneCenter { get; private set;}
	
	/// <summary>
	/// Integer middle lane, rounded down; e.g. 4 lanes give (0+3)&gt;&gt;1 = 1, while LaneCenter is
	/// 1.5.
	/// </summary>
	public static int nLaneCenter { get { return ( MinLane + MaxLane ) >> 1; } }
    #endregion

	public static float LaneToBaseOffset( int nLane )
	{
		return LaneToBaseOffset( (float)nLane );
	}
	
	public static float LaneToBaseOffset( float fLane )
	{
		// E.g. with 4 lanes (LaneCenter 1.5), lane 0 gives -1.5 and lane 3 gives 1.5;
		// BaseOffsetToLane reverses this.
		return fLane - LaneCenter;
	}
	
	public static float BaseOffsetToLane( float fOffset )
	{
		return LaneCenter + fOffset;
	}

	#region Behavior
	void Awake()
    {
        Get = this;

		// Reads the lane count through Get, so Get must be set first. A later change to the lane
		// count doesn't update this.
		LaneCenter = 0.5f * ( MinLane + MaxLane );

        m_Prefabs.m_DynamicObjects = new GameObject().transform;
        m_Prefabs.m_DynamicObjects.name = "DynamicObjects";
        m_Prefabs.m_DynamicObjects.parent = transform;

        // Stays disabled until NewGame creates a State, since FixedUpdate dereferences it.
        enabled = false;
	}
	
	private void OnEnable()
	{
		EventSystem.AddListener< SnapGameEvent >(OnSnapGameEvent);
	}
	
	private void OnDisable()
	{
		EventSystem.RemoveListener< SnapGameEvent >(OnSnapGameEvent);
	}
	
	public void NewGame()
	{
		if (m_State != null)
        {
            m_State.Kill();
        }
		m_State = new State();
        enabled = true;
	}
	
	private void OnSnapGameEvent( SnapGameEvent e )
	{
		Snapped = true;
	}
	
	void FixedUpdate ()
	{
		m_State.FixedUpdate();
		
        // Update mechanic tracker
        BasePathTracker.TrackTransform(transform);
	}
	
	private void LateUpdate()
	{
	}
	
	public void AddPathPointCallback( ref float fPathDistance, PathTracker.PathPointCrossed p )
	{
		m_State.AddPathPointCallback( ref fPathDistance, p );
	}
	
	public void RemovePathPointCallback( float fPathDistance )
	{
		m_State.RemovePathPointCallback( fPathDistance );
	}
	#endregion
	
	#region State
	private class State
	{
		private PathTracker m_BasePathTracker;
		private GameObject m_Runner;
		
		/// <summary>
		/// Callbacks keyed by path distance and held in ascending distance order.
		/// </summary>
		private SortedDictionary<float, PathTracker.PathPointCrossed> m_PathPointCallbacks = new SortedDictionary<float, PathTracker.PathPointCrossed>();
		private float m_fSectionUpdateKey;
		private float m_fScoreUpdateKey;
		
		public bool m_bSnapped;
		
		public void Kill()
        {
            m_PathPointCallbacks = null;
        }

		public GameObject Runner{
			get{ return m_Runner; }
			set{ 
				// Removes RunnerControl from the previous runner, so only the new runner carries
				// one.
				if( m_Runner != null ) GameObject.Destroy( m_Runner.GetComponent< RunnerControl >() );
				m_Runner = value;
                m_Runner.tag = "Runner";
                if (m_Runner.GetComponent<RunnerControl>() == null)
                {
                    m_Runner.AddComponent<RunnerControl>();
                }
                BasePathTracker = m_Runner.GetComponent<PathTracker>();
				BasePathTracker.ResetInitialSpeeds();
				m_Runner.GetComponent< Player >().AttachBall();
                EventSystem.Raise(new RunnerSetEvent(){m_Runner = value});
			}
		}
		
		public PathTracker BasePathTracker
		{
			get{ return m_BasePathTracker; }
			set{
				// Tethering comes first because the keys below read TetherDistance.
				value.SetTether();		// RunnerControl
				// Only the first tracker registers the recurring callbacks. Later trackers reuse
				// them, since each callback re-registers itself.
				if( m_BasePathTracker == null )
				{
					// E.g. tether distance 0 puts the first score callback at 10 and the first
					// section check at 0.
					m_fScoreUpdateKey = value.TetherDistance + m_fScoreDistance;
					AddPathPointCallback( ref m_fScoreUpdateKey, ScoreUpdate );
					
					m_fSectionUpdateKey = value.TetherDistance;
					AddPathPointCallback( ref m_fSectionUpdateKey, SectionUpdate );
				}
				m_BasePathTracker = value;
                EventSystem.Raise(new BaseTrackerSetEvent() { m_BasePathTracker = m_BasePathTracker });
			} 
		}
		
		private void ScoreUpdate()
		{
			// Reschedules itself 10 further on, so every 10 units travelled award 100 points and
			// raise the speed and acceleration caps by m_SpeedIncreaser.
			m_fScoreUpdateKey += m_fScoreDistance;
			AddPathPointCallback( ref m_fScoreUpdateKey, ScoreUpdate );
			EventSystem.Raise(new ScoreUpdateEvent( 100 ));

			BasePathTracker.LinearVelMaxZ += MechanicBase.GetSettings.m_SpeedIncreaser;
			BasePathTracker.LinearAccMaxZ += MechanicBase.GetSettings.m_SpeedIncreaser;
		}
		
		private void SectionUpdate()
		{
			// Check of end but do no modify ( don't take FindLast() yet... )
			Segment sEnd = m_BasePathTracker.tether.FindBranchOrEnd();
			// The next check sits one unit past the end of the current branch or path end. Only a
			// true end adds a new section.
			m_fSectionUpdateKey = sEnd.distanceEnd + 1.0f;
			if( sEnd.IsEnd ) Section.Add( sEnd );
			AddPathPointCallback( ref m_fSectionUpdateKey, SectionUpdate );
		}
		
		public void AddPathPointCallback( ref float fPathDistance, PathTracker.PathPointCrossed p )
		{
			PathTracker.AddPathPointCallback( ref fPathDistance, p, m_PathPointCallbacks );
		}
		
		public void RemovePathPointCallback( float fPathDistance )
		{
			PathTracker.RemovePathPointCallback( fPathDistance, m_PathPointCallbacks );
		}
		
		public void FixedUpdate()
		{
			// For now this only updates the active tracker, but we could process
			// other potential trackers of interest in this section as well, conditionally
			// setting the main tracker at the end of the loop
			BasePathTracker.ProcessPathPointCallbacks( m_PathPointCallbacks );
		}
	}
	#endregion
}
