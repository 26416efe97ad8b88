// Stand-in for the Heyzap plug-in: prints what it would do.
using UnityEngine;

public static class HeyzapLib
{
	public static void load(bool showCheckin)
	{
		Debug.Log("Heyzap: load (check-in prompt " + showCheckin + ")");
	}

	public static void submitScore(string score, string displayScore, string leaderboardId)
	{
		Debug.Log("Heyzap: submit score " + displayScore + " to leaderboard " + leaderboardId);
	}

	/// <summary>
	/// Only logs here; no leaderboard screen ever opens.
	/// </summary>
	public static void showLeaderboards(string leaderboardId)
	{
		Debug.Log("Heyzap: would show leaderboard " + leaderboardId);
	}

	public static void checkin()
	{
		Debug.Log("Heyzap: check-in");
	}
}
