 /*
  * Keeps numeric values indexed by eEvalType, which EvalList uses to score conditions. EvalSystem
  * holds two EvalSets: one advanced in LateUpdate by deltaTime and one in FixedUpdate by
  * fixedDeltaTime. Each update refreshes a random value, advances the gesture timers, applies
  * queued timer resets and copies runner state. Each input gesture queues a reset of its timer in
  * both sets, so a timer reads the time since that gesture was last seen.
  */
 using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EvalList
{
	public string m_ID;
	public List<EvalElement> m_EvalElements;

	public float GetScore()
	{
		float fScore = 0.0f;
		foreach( EvalElement ee in m_EvalElements )
		{
			// Scores always read the LateUpdate set, not the fixed one.
			float fValue = EvalSystem.Get.GetValue( ee.m_Type );
			// A value is in range when Clamp leaves it unchanged, with inclusive bounds. E.g. min
			// 0, max 2, weight 1.5: value 1 adds 1.5 and value 3 subtracts 1.5.
			bool bInRange = fValue == Mathf.Clamp( fValue, ee.m_Min, ee.m_Max );
			fScore += bInRange ? ee.m_Weight : -ee.m_Weight;
		}
		return fScore;
	}

	[Serializable]
	public class EvalElement
	{
		public eEvalType m_Type;
		public float m_Min;
		public float m_Max;
		public float m_Weight = 1.0f;
	}
}

public class EvalSystem : MonoBehaviour
{
	public static readonly HashSet<eEvalType> m_Timers = new HashSet<eEvalType>
	{
		eEvalType.SwipeU,
		eEvalType.SwipeD,
		eEvalType.SwipeL,
		eEvalType.SwipeR,
		eEvalType.Tap
	};

	private List< EvalSet > m_Sets;
	public static EvalSystem Get{ get; private set; }
	
	private enum eEvalSetType
	{
		eUpdate,
		eFixed,
		count
	}
	
	private void Awake()
	{
		Get = this;
		
		// Capacity equals the set-type count, two, and the loop fills the list up to it so sets
		// can be indexed by eEvalSetType.
		m_Sets = new List<EvalSet>((int)eEvalSetType.count);
		while (m_Sets.Count < m_Sets.Capacity)
		{
			m_Sets.Add( new EvalSet() );
		}
	}

	// Use this for initialization
	void Start ()
	{
		m_Sets.ForEach( delegate(EvalSet a) {
			a.Reset();
		} );
	}

	private void OnEnable()
	{
		EventSystem.AddListener< InputGestureEvent >(OnInputGestureEvent);
	}
	
	private void OnDisable()
	{
		EventSystem.RemoveListener< InputGestureEvent >(OnInputGestureEvent);
	}
	
	private void OnInputGestureEvent( InputGestureEvent e )
	{
		// Maps a gesture to a timer by offset, which relies on both enums listing the swipes and
		// tap in the same order from raw_SwipeUp and SwipeU.
		eEvalType esCast = (eEvalType)( (int)(e.gesture) - (int)(eGestureType.raw_SwipeUp) + (int)eEvalType.SwipeU );
		
		m_Sets.ForEach( delegate(EvalSet a) {
			a.TimerReset( esCast );
		} );
	}
	
	// LateUpdate is called once per frame after Update
	private void LateUpdate ()
	{
		m_Sets[ (int)(eEvalSetType.eUpdate) ].Update( Time.deltaTime );
	}
	
	private void FixedUpdate()
	{
		m_Sets[ (int)(eEvalSetType.eFixed) ].Update( Time.fixedDeltaTime);		
	}
	
	public float GetValue( eEvalType e )
	{
		return m_Sets[ (int)(eEvalSetType.eUpdate) ].GetData( e );
	}
	
	public float GetValueFixed( eEvalType e )
	{
		return m_Sets[ (int)(eEvalSetType.eFixed) ].GetData( e );
	}
	
	private class EvalSet
	{
		public EvalSet()
		{
			// One slot per enum name, so GetData indexes directly by the enum's integer value.
			int count = System.Enum.GetNames( typeof( eEvalType ) ).Length;
			
			m_DataList = new List<float>(count);
			for( int i=0; i<count; i++ ) m_DataList.Add( 0.0f );
			
			m_TimerResetQueue = new Queue<eEvalType>();
		}

		public void Reset()
		{
			for( int i=0; i<m_DataList.Count; i++ ) m_DataList[i] = 0.0f;
			
			// After zeroing, one large step starts every timer at 99.9 rather than 0 and fills the
			// random and runner values.
			Update( 99.9f );
		}
		
		public void TimerReset( eEvalType e )
		{
			m_TimerResetQueue.Enqueue( e );
		}
		
		public float GetData( eEvalType e )
		{
			return m_DataList[ (int)e ];
		}
		
		public void Update( float fdt )
		{
			// Let's do some fancy rand
			m_DataList[ (int)(eEvalType.Random01) ] = UnityEngine.Random.Range( 0.0f, 1.0f );
			
			// Process timers
			foreach( eEvalType et in m_Timers ) m_DataList[ (int)et ] += fdt;
			
			// Resets are applied after the increment, so a gesture queued since the last update
			// reads 0 rather than fdt.
			while( m_TimerResetQueue.Count != 0 )
			{
				// Dequeue triggers a reset
				m_DataList[ (int)(m_TimerResetQueue.Dequeue()) ] = 0.0f;
			}
			
			// Update runner status
			RunnerControl rc = RunnerControl.Get;
			if( rc )
			{
				m_DataList[ (int)eEvalType.RunnerDistance ] = rc.pathTracker.TetherDistance;
				m_DataList[ (int)eEvalType.RunnerLane ] = rc.pathTracker.Lanef();
				m_DataList[ (int)eEvalType.RunnerTimeToLand ] = rc.timeToLand;
			}
		}
		
		private List< float > m_DataList;
		private Queue< eEvalType > m_TimerResetQueue;
	}
}
