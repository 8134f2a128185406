using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/*
 * Semantics:
 * 
 * Entries describe how you can get into the section
 * Exits describes how to get out of the section
 * 
 * A section can constrain entries by conditions
 * If multiple evaluated entries, then the highest evaluated one is entered
 * 
 * A section may have multiple exits but only one is specified
 * that one is how the section in entered
 * 
 * Destroying a section removes the entire path from it from the present 
 * 
 */

[System.Serializable]
public class Qualifier
{
    public float m_MinDistance;
    public float m_MaxDistance = 1000000;

    public bool Qualified
    {
        get
        {
            PathTracker p = MechanicBase.Get.BasePathTracker;
            Tether t = p == null ? null : p.tether;
            float fDist = t == null ? 0f : t.distance;
            // True when the base tracker's tether distance lies within [min, max]. With no tracker
            // it tests 0.
            return (fDist == Mathf.Clamp(fDist, m_MinDistance, m_MaxDistance));
        }
    }
}

[System.Serializable]
public class SectionNext
{
    public string       m_ExitID;
    public Section      m_Section;
}

public class Section : MonoBehaviour
{
    public PathMarker       m_EnvSection;
    public List<SectionNext>   m_SectionNexts;
    public List<EvalList>   m_BranchQualifiers;
    Dictionary<string, EvalList> m_BranchQualifierDict;

    bool m_bDestructable;
    bool m_bEnvDestructable;
    GameObject m_goEnvSection;
    float m_fSectionDestructionDist;

    static HashSet<Section> m_ActiveSections;

    static Section m_LastSection;

    public PathMarker             pm0 { get; private set; } // the path marker of this section's env geo
    public float distanceStart { get { return pm0.distanceStart; } }
    public float distanceGreatest { get; private set; }

    /// <summary>
    /// Active section with the smallest start distance, or null when none are active.
    /// </summary>
    public static Section first
    {
        get
        {
            Section firstSection = null;
            foreach (Section iter in m_ActiveSections)
            {
                if (firstSection == null || iter.distanceStart < firstSection.distanceStart)
                {
                    firstSection = iter;
                }
            }
            return firstSection;
        }
    }

    /// <summary>
    /// Null branchEnd starts a new chain and resets the active set. Otherwise the previous last
    /// section is scheduled for destruction past the branch end, and its chosen successor is placed
    /// at the exit marker.
    /// </summary>
    public static void Add(Segment branchEnd)
    {
        // Prepare parent transform, and section prefab
        Section sectionPrefab;
        Transform sectionParent;
        if (branchEnd == null)
        {
            m_ActiveSections = new HashSet<Section>();
            sectionPrefab = MechanicEnv.Get.m_FirstSection;
            sectionParent = MechanicEnv.Get.transform;
        }
        else
        {
            m_LastSection.SetDestructionDist(branchEnd.distanceEnd);
            sectionPrefab = m_LastSection.PickNextSection(branchEnd.pm1.m_ExitID);
            sectionParent = branchEnd.pm1.transform;
        }

        // An inactive authored section still under the container is reused in place. Anything else
        // is pooled as a clone, and only clones are destroyed later.
        bool bActivatable = (
            sectionPrefab.transform.parent == MechanicEnv.Get.m_SectionContainer &&
            sectionPrefab.gameObject.activeInHierarchy == false);

        if (bActivatable)
        {
            sectionPrefab.transform.position = sectionParent.position;
            sectionPrefab.transform.rotation = sectionParent.rotation;
            sectionPrefab.gameObject.SetActive(true);
        }
        else
        {
            GameObject goSection = ObjectPoolController.Instantiate(sectionPrefab.gameObject, sectionParent.position, sectionParent.rotation);
            goSection.transform.parent = MechanicEnv.Get.m_SectionContainer;
            goSection.name = sectionPrefab.name;

            sectionPrefab = goSection.GetComponent<Section>();
        }

        // m_LastSection must be set before Init, since spawners started from Init may add the next
        // section.
        m_ActiveSections.Add(sectionPrefab); // add to destroy loop
        m_LastSection = sectionPrefab;
        sectionPrefab.Init(!bActivatable, branchEnd);
    }

    public static void DestroyAll()
    {
        if (m_ActiveSections != null)
        {
            // ForceDestroySection removes the entry from the set.
            while (m_ActiveSections.Count > 0)
            {
                m_ActiveSections.First().ForceDestroySection();
            }
        }
        m_ActiveSections = null;
    }

    void Awake()
    {
        if (m_BranchQualifiers.Count > 0)
        {
            // Duplicate IDs make Dictionary.Add throw. With an empty list the dictionary stays
            // null, and PickNextSegment treats that as no qualifiers.
            m_BranchQualifierDict = new Dictionary<string, EvalList>(m_BranchQualifiers.Count);
            foreach (EvalList entry in m_BranchQualifiers)
            {
                m_BranchQualifierDict.Add(entry.m_ID, entry);
            }
        }
    }
    
    public void Init(bool bDestructable, Segment segPrev)
    {
        m_bDestructable = bDestructable;
        m_goEnvSection = m_EnvSection.gameObject;

        // Clone or reuse the authored env section
        bool bActivatable = (
            m_goEnvSection.transform.parent == MechanicEnv.Get.m_EnvSectionContainer &&
            m_goEnvSection.gameObject.activeInHierarchy == false);

        if (bActivatable)
        {
            m_goEnvSection.transform.position = transform.position;
            m_goEnvSection.transform.rotation = transform.rotation;
            m_goEnvSection.SetActive(true);
            m_bEnvDestructable = false;
        }
        else
        {
            m_goEnvSection = ObjectPoolController.Instantiate(m_goEnvSection, transform.position, transform.rotation);
            m_goEnvSection.transform.parent = MechanicEnv.Get.m_EnvSectionContainer;
            m_bEnvDestructable = true;
        }

        pm0 = m_goEnvSection.GetComponent<PathMarker>();
        // Tree must be built before distanceGreatest is read, since that is taken from
        // PathMarker's static state after the build.
        PathMarker.BuildTree(segPrev, pm0, this);
        distanceGreatest = PathMarker.distanceGreatest;

        // Spawners run after the path exists, as they clamp spawns to distanceGreatest.
        BroadcastMessage("OnStartSpawners", SendMessageOptions.DontRequireReceiver);
    }

    public void SetDestructionDist(float fDist)
    {
        // Destroyed 50 units past the branch end so it stays in view until the runner is well
        // past.
        m_fSectionDestructionDist = fDist + 50f;
        MechanicBase.Get.AddPathPointCallback(ref m_fSectionDestructionDist, AutoDestroySection);
    }

    public PathMarker PathMarkerStart
    {
        get
        {
            return m_goEnvSection.GetComponent<PathMarker>();
        }
    }

    /// <summary>
    /// A matching exit ID wins. Otherwise a random successor is picked, and an empty list throws.
    /// </summary>
    public Section PickNextSection(string sExitID)
    {
        // Find specified id
        foreach (SectionNext entry in m_SectionNexts)
        {
            if (entry.m_ExitID == sExitID)
            {
                return entry.m_Section;
            }
        }
        // Pick at random
        return m_SectionNexts[Random.Range(0, m_SectionNexts.Count)].m_Section;
    }

    /// <summary>
    /// Highest qualifier score wins. Segments without qualifiers score 0, and ties keep the first.
    /// The random fallback runs only with no nexts, and then throws.
    /// </summary>
    public Segment PickNextSegment(Segment sCurrent, Tether t)
    {
        // Figure out the exit scores
        Segment bestSegment = null;
        float bestScore = float.MinValue;
        foreach (Segment iter in sCurrent.nexts)
        {
            EvalList qualifierList;
            float fScore = 0f;
            PathMarker pmNext = iter.pm1;
            Section nextSection = pmNext.parentSection;
            if (nextSection.m_BranchQualifierDict != null)
            {// Found a quailifier list
                if (nextSection.m_BranchQualifierDict.TryGetValue(pmNext.m_EntryID, out qualifierList))
                {// Found a quailifier for this exit
                    fScore = qualifierList.GetScore();
                }
            }

            if (fScore > bestScore)
            {
                bestScore = fScore;
                bestSegment = iter;
            }
        }
        // if qualified segment found pick it, otherwise random
        return bestSegment ?? sCurrent.nexts[Random.Range(0, sCurrent.nexts.Count)];
    }

    void AutoDestroySection()
    {
        DestroySection();
    }

    public void ForceDestroySection()
    {
        // Zero means no destruction callback is registered, as for the last section. The env is
        // cleared after destruction so a second call does nothing.
        if (m_fSectionDestructionDist > 0)
        {
            MechanicBase.Get.RemovePathPointCallback(m_fSectionDestructionDist);
        }
        if (m_goEnvSection != null)
        {
            DestroySection();
        }
    }

    private void DestroySection()
    {
        // kill our own env
        if (m_bEnvDestructable)
        {
            ObjectPoolController.Destroy(m_goEnvSection);
        }
        else
        {
            m_goEnvSection.SetActive(false);
        }
        m_goEnvSection = null;

        // kill sections list
        m_ActiveSections.Remove(this);

        // kill self
        if (m_bDestructable)
        {
            ObjectPoolController.Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }

        m_fSectionDestructionDist = 0f;
    }
}
