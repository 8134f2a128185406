using UnityEngine;

/// <summary>
/// A point of an AIPath: where the object is at m_fTime seconds into the trace.
/// </summary>
[System.Serializable]
public class PathPoint
{
	public float m_fTime;
	public Vector3 m_vPos;
}
