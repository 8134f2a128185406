/*
 * Awards a one-time bonus when this object's path position falls behind the base tracker's along
 * z, announcing it on the HUD, adding score and playing a sound.
 */
using UnityEngine;

/// <summary>
/// Bonus trigger for various actions and bonuses
/// </summary>
[RequireComponent(typeof(PathTracker))]
public class BonusTrigger : MonoBehaviour
{
	public string m_BonusName;
	public int m_Points;
	public string m_Sound;
	
	private PathTracker m_PathTracker;

	private void Awake()
	{
		m_PathTracker = GetComponent<PathTracker>();
		enabled = true;
	}

	private void Update()
	{
		if( m_PathTracker.Pos.z < MechanicBase.Get.BasePathTracker.Pos.z )
		{
			// For example, bonus name Catch with 50 points shows "Catch! +50".
			EventSystem.Raise( new HUDMessageEvent( string.Format( "{0}! +{1}", m_BonusName, m_Points ) ) );
			EventSystem.Raise( new ScoreUpdateEvent( m_Points ) );
			AudioController.Play( m_Sound );
			// Disabling stops Update, so the bonus can't fire twice.
			enabled = false;
		}
	}
}
