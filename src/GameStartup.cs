using UnityEngine;
using UnityShared.Analytics;

/// <summary>
/// The start: brings up the achievements and reports the launch. One sits in the game's scene.
/// </summary>
public class GameStartup : MonoBehaviour
{
	public AchievementsManager				m_tAchievementsManager;

	private void Start()
	{
		m_tAchievementsManager = new AchievementsManager();
		m_tAchievementsManager.Init();

		AnalyticsManager.Get().SendEvent( new AppOpenEvent() );
	}

	// The achievements' save timer runs on frames.
	private void Update()
	{
		m_tAchievementsManager.UpdateSaveTimer( Time.deltaTime );
	}
}
