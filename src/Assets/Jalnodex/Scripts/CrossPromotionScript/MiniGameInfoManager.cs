using UnityEngine;

// Keeps where mini-game statistics are to be reported (the promotion server's "statistics-url") and for which game and platform.
public class MiniGameInfoManager
{
	private static MiniGameInfoManager instance;

	private string statisticsUrl = string.Empty;
	private int gameId;
	private string platformId = string.Empty;

	public static MiniGameInfoManager GetInstance()
	{
		if (instance == null)
		{
			instance = new MiniGameInfoManager();
		}
		return instance;
	}

	public void SetMiniGameTrackerInfo(string statisticsUrl, int gameId, string platformId)
	{
		this.statisticsUrl = statisticsUrl;
		this.gameId = gameId;
		this.platformId = platformId;
		Debug.Log("Mini game statistics: " + statisticsUrl + " gid=" + gameId + " pid=" + platformId);
	}
}
