/*
 * Spawns pooled path-tracking objects along a section, one authored entry at a time, filling
 * evenly spaced extra copies between consecutive entries. Section setup broadcasts
 * OnStartSpawners, which finds the owning Section. Without a base path tracker it spawns
 * everything at once; otherwise it registers a path-point callback, so IncrementalSetup runs as
 * the tracker advances and re-registers itself until every entry is used. m_fPathTriggerKey is -1
 * whenever no callback is registered, and the static m_sfPathTrigger keeps trigger keys of
 * different spawners apart. A runner-down event freezes the spawned children and stops spawning,
 * while restart or disable clears everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SpawnEntry
{
    public Vector3 m_Target;
    public Vector3 m_Origin;
    public int     m_Fill;

    public Vector3 CalcTarget(Section s)
    {
        if(s)
        {
            // Shifts the authored target forward by the section's start distance: a target of (1,
            // 0, 5) in a section starting at 100 becomes (1, 0, 105).
            return m_Target + Vector3.forward * s.distanceStart;
        }
        return m_Target;
    }
}

public class Spawner : MonoBehaviour
{
    public Qualifier m_Qualifier;
    public List<GameObject> m_Prefabs;
    public List<SpawnEntry> m_SpawnEntries;

    int m_nSpawnIndex;
    float m_fPathTriggerKey = -1f;

    Section m_Section;

    /// <summary>
    /// Shared by every spawner, this holds the next free trigger key. Example: a tracker at z 40
    /// with this at 0 gives a key of 41 and moves this to 43, so the next spawner gets 43.
    /// </summary>
    static float m_sfPathTrigger;

    bool SpawnComplete
    {
        get { return m_nSpawnIndex >= m_SpawnEntries.Count; }
    }

    void Awake()
    {
        Reset();
    }

    void OnEnable()
    {
        EventSystem.AddListener<RestartGameEvent>(OnRestartGameEvent);
        EventSystem.AddListener<RunnerDownEvent>(OnRunnerDownEvent);
    }

    void OnDisable()
    {
        Reset();
        EventSystem.RemoveListener<RestartGameEvent>(OnRestartGameEvent);
        EventSystem.RemoveListener<RunnerDownEvent>(OnRunnerDownEvent);
    }

    void OnRunnerDownEvent(RunnerDownEvent e)
    {
        // make the rest of the path static
        foreach (Transform iter in transform)
        {
            PathTracker p = iter.GetComponent<PathTracker>();
            // Every child here was parented by IncrementalSetup as a PathTracker, so each one can
            // be stopped this way.
            p.StopAcc = 10f;
        }
        StopSpawning();
    }

    void OnRestartGameEvent(RestartGameEvent e)
    {
        // Clears the shared key spacing so keys after a restart start from the tracker position
        // again.
        m_sfPathTrigger = 0f;
        Reset();
    }

    void OnStartSpawners()
    {
        StartCoroutine(StaggeredSetup());
    }
    
    IEnumerator StaggeredSetup()
    {
        // nothing left to spawn
        if (SpawnComplete)
        {
            yield break;
        }

        if (!m_Qualifier.Qualified)
        {
            yield break;
        }

        // Find my section
        for (Transform tPar = transform; tPar != null; tPar = tPar.parent)
        {
            // The search starts at this transform itself and takes the nearest Section found
            // walking up the parents.
            Section p = tPar.GetComponent<Section>();
            if (p != null)
            {
                m_Section = p;
                break;
            }
        }

        // Without a runner, spawn everything at once
        if (MechanicBase.Get.BasePathTracker == null)
        {
            while (!SpawnComplete)
            {
                IncrementalSetup();
            }
            yield break;
        }

        if (!SpawnComplete)
        {
            m_fPathTriggerKey = Mathf.Max(m_sfPathTrigger, MechanicBase.Get.BasePathTracker.Pos.z + 1f);
            m_sfPathTrigger = m_fPathTriggerKey + 2f;


            MechanicBase.Get.AddPathPointCallback(ref m_fPathTriggerKey, IncrementalSetup);
        }
    }

    void Reset()
    {
        StopSpawning();
        m_nSpawnIndex = 0;
        // Children are destroyed only while the object is active in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            foreach (Transform iter in transform)
            {
                ObjectPoolController.Destroy(iter.gameObject);
            }
        }
    }

    void StopSpawning()
    {
        if (m_fPathTriggerKey >= 0f)
        {
            MechanicBase.Get.RemovePathPointCallback(m_fPathTriggerKey);
            m_fPathTriggerKey = -1f;
        }
    }

    IEnumerator DestroyChildren()
    {
        yield return null; // wait for all spawners to receive event
        foreach (Transform iter in transform)
        {
            ObjectPoolController.Destroy(iter.gameObject);
        }
    }

    private GameObject PickPrefab()
    {
        if (m_Prefabs.Count == 0)
        {
            return null;
        }
        // Only the first prefab is ever used; an empty list yields null, which makes the spawn
        // below log a warning.
        return m_Prefabs[0];
    }

    void IncrementalSetup()
    {
        SpawnEntry entry = m_SpawnEntries[m_nSpawnIndex];

        // Incremental setup
        Vector3 targetBeg = entry.CalcTarget(m_Section);
        // m_Origin is an offset from the target: objects are created at targetEnd and sent toward
        // targetBeg through MeetTarget.
        Vector3 targetEnd = entry.m_Origin + targetBeg;
        int nFill = Mathf.Max(0, entry.m_Fill);
        Vector3 targetInc = Vector3.zero;
        // The index advances before the fill is computed, so SpawnComplete here means this entry
        // is the last one, which is spawned once with its fill ignored.
        ++m_nSpawnIndex;
        if (SpawnComplete)
        {
            nFill = 0;
        }
        else
        {// the last spawn hasn't been reached
            Vector3 targetNext = m_SpawnEntries[m_nSpawnIndex].CalcTarget(m_Section);
            // Example: targets at z 100 and 110 with fill 4 give a step of 2, so this call spawns
            // at 100, 102, 104, 106 and 108, and the next entry spawns at 110.
            targetInc = (targetNext - targetBeg) / (nFill + 1);
        }
        for (int i = 0; i <= nFill; ++i)
        {
            // Targets at or past the section's greatest distance are skipped, and spawn points are
            // clamped to one unit before it.
            if (targetBeg.z < m_Section.distanceGreatest)
            {
                targetEnd.z = Mathf.Min(m_Section.distanceGreatest - 1, targetEnd.z);
                PathTracker pt = PathTracker.Create(PickPrefab(), targetEnd);
                if (pt == null)
                {
                    Debug.LogWarning("Spawner failed: " + name + targetEnd.ToString() + m_Section.distanceGreatest.ToString(), gameObject);
                }
                else
                {
                    pt.transform.parent = transform;
                    pt.MeetTarget = targetBeg;
                    pt.SendMessage("OnSpawnComplete", SendMessageOptions.DontRequireReceiver);
                }
            }
            targetBeg += targetInc;
            targetEnd += targetInc;
        }

        if (m_fPathTriggerKey >= 0f)
        {
            if (SpawnComplete)
            {
                // The callback that just ran is not registered again, and -1 keeps StopSpawning
                // from trying to remove it.
                m_fPathTriggerKey = -1f; // kill self
            }
            else
            {
                // Moves the key 0.1 further along before registering again, so the next entry is
                // keyed just past the one that fired.
                m_fPathTriggerKey += 0.1f;
                MechanicBase.Get.AddPathPointCallback(ref m_fPathTriggerKey, IncrementalSetup);
            }
        }
    }
}
