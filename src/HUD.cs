/*
 * Keeps the running score and the last message and draws both on every GUI pass. It learns of
 * changes only through events, listening while enabled, so a disabled HUD neither counts nor
 * answers. Reset zeroes the total and updates add their amount. A ScoreRequestEvent is answered by
 * writing the total into the event object itself.
 */
using UnityEngine;

/// <summary>
/// Keeps the score and shows it with the latest message. It is the handler that fills a
/// ScoreRequestEvent with the points made.
/// </summary>
public class HUD : MonoBehaviour
{
	private int m_nPoints;
	private string m_sMsg = "";
	
	private void OnEnable()
	{
		EventSystem.AddListener< ScoreResetEvent >(OnScoreResetEvent);
		EventSystem.AddListener< ScoreUpdateEvent >(OnScoreUpdateEvent);
		EventSystem.AddListener< ScoreRequestEvent >(OnScoreRequestEvent);
		EventSystem.AddListener< HUDMessageEvent >(OnHUDMessageEvent);
	}
	
	private void OnDisable()
	{
		EventSystem.RemoveListener< ScoreResetEvent >(OnScoreResetEvent);
		EventSystem.RemoveListener< ScoreUpdateEvent >(OnScoreUpdateEvent);
		EventSystem.RemoveListener< ScoreRequestEvent >(OnScoreRequestEvent);
		EventSystem.RemoveListener< HUDMessageEvent >(OnHUDMessageEvent);
	}
	
	private void OnScoreResetEvent( ScoreResetEvent e )
	{
		m_nPoints = 0;
	}
	
	private void OnScoreUpdateEvent( ScoreUpdateEvent e )
	{
		m_nPoints += e.m_nPoints;
	}
	
	private void OnScoreRequestEvent( ScoreRequestEvent e )
	{
		// Overwrites rather than adds, so the last listener to run decides the value.
		e.m_nPoints = m_nPoints;
	}
	
	private void OnHUDMessageEvent( HUDMessageEvent e )
	{
		m_sMsg = e.m_sMsg;
	}
	
	private void OnGUI()
	{
		GUI.Label( new Rect( 10, 10, 200, 20 ), "Score: " + m_nPoints );
		GUI.Label( new Rect( 10, 40, 300, 60 ), m_sMsg );
	}
}
