using System.Collections.Generic;

/// <summary>
/// Timed points of an AIPath, in time order.
/// </summary>
[System.Serializable]
public class PathData
{
	public List<PathPoint> m_Points = new List<PathPoint>();
	
	/// <summary>
	/// The point reached last.
	/// </summary>
	public PathPoint GetHead()
	{
		return m_Points[m_Points.Count - 1];
	}
}
