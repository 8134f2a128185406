using UnityEngine;
using System.Collections.Generic;
using System.Linq;
#if UNITY_EDITOR
using System;
#endif

public class PathMarker : MonoBehaviour {
	// PROPERTIES: Serialized Private
	public int m_LaneShift = 0;
	//populated in the editor
	public List<PathMarker> m_Next;
	public string m_EntryID;
	public string m_ExitID;
	//transition to L3, L1, C, R1, R3
	//L3 <-> L1 <-> C <-> R1 <-> R3
	// 0     1     2     3     4
	public bool m_L2 = true;
	public bool m_L1 = true;
	public bool m_C = true;
	public bool m_R1 = true;
	public bool m_R2 = true;
	public float m_LaneWidth = 2.0f;

	// PROPERTIES: Public
	public float distanceStart { get { return segments[0].distanceStart; } }
	public int lanesEnabled { get; private set; }
	//MOST populated from BuildTree().
	//FIRST populated from nothing!  Or should it be null??
	public List<Segment> segments { get; private set; }
	public static float distanceGreatest { get; private set; }
	public Section parentSection {get; private set;}


	/* Determines whether we can switch lanes, or if we're kinda stuck
	 * and always maintains the same dirlf
	 */
	//PRIVATE, STATIC
	void Awake(){
		// Override in editor with m_L2, m_L1, m_C, m_R1, m_R2
		lanesEnabled = CalcLanesEnabled();
		//these will be overriden in BuildTree() (?)
		segments = new List<Segment>(m_Next.Count);
	}//end PathMarker.Awake()	//PUBLICS

	public int CalcLanesEnabled(){
		return	(m_L2 ? (int)LaneFlags.L2 : 0) |
				(m_L1 ? (int)LaneFlags.L1 : 0) |
				(m_C  ? (int)LaneFlags.C : 0) |
				(m_R1 ? (int)LaneFlags.R1 : 0) |
				(m_R2 ? (int)LaneFlags.R2 : 0) ;
	}

	//Any reason to structure this as it is, instead of a function call
	//  from a Segment to a given PathMarker being destroyed, sanitizing
	//  itself from a list?
	/*
	 *EXTERN_REFS:
	 *		MechBase->PathMarker->_PathMarker.ClearPrev()
	 *
	 */
	void OnDestroy(){
		foreach(var sg in segments)
			foreach(var sgNext in sg.nexts)
					sgNext.firstSM.ClearPrev();
	}//end PathMarker.OnDestroy()

	public static void Reset(){
		//Remember, these are calculate in BuildTree(), in Awake()
		//Our PathMarker properties are already set by the editor,
		//  ready for building
		distanceGreatest = 0;
	}

	public void SetSection(Section s){
		parentSection = s;
	}


	/* c# hack: (next in OPPOSITE direction) implementation
	 * A segment will still be created for them
	 * the Tether will not be able to reach the subsegment (following the Prev chain)
	 * because the PM list is ORDERED
	 */
	/*
	 * EXTERN REFS:
	 * 		MechBase->Section->_Section.InternalInit()
	 * 		MechBase->PathMarker->_PathMarker.SetSection()
	 *
	 * INLINE_EXTERN-ALTS
	 */
	public static void BuildTree(Segment segPrev, PathMarker pm0, Section s) {
		//INLINE: _PathMarker.SetSection()
		pm0.SetSection(s);
		// A marker of a reused section drops the segments of its last build; Awake ran only once.
		pm0.segments = new List<Segment>(pm0.m_Next.Count);
		foreach(var pmThis in pm0.m_Next){
			if(pmThis == null)
				continue;
			//c# hack for directional pathmarkers!
			if(pmThis.transform.parent != pm0.transform && pmThis.transform.parent != pm0.transform.parent)	continue;
			var segThis = new Segment(segPrev, pm0, pmThis);	//MOST populated from BuildTree()
			pm0.segments.Add(segThis);
			//Reads in the SubSegment.m_distance1 value, and sets it in property distanceGreatest
			distanceGreatest = Mathf.Max(distanceGreatest, segThis.distanceEnd);
			BuildTree(segThis, pmThis, s);
		}//end foreach PathMarker
	}//end PathMarker.BuildTree()
}//end PathMarker()
