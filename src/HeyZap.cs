/*
 * Keeps one persistent object that loads HeyzapLib in Start and exposes static calls for score
 * submission, leaderboard display and check-in. The score and leaderboard calls reach the latest
 * awakened instance through _instance and turn a leaderboard name into its id using the
 * inspector-edited mapping list. If no instance exists or the name has no mapping, they log a
 * message and return without calling the library.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeyZap : MonoBehaviour {
    [System.Serializable]
    private class LeaderboardMapping {
        public string leaderboardName;
        public string leaderboardId;
    }

    [SerializeField]
    private List<LeaderboardMapping> leaderboardsMapping = new List<LeaderboardMapping>();

    private static HeyZap _instance = null;

    private void Awake() {
        DontDestroyOnLoad(this);
        _instance = this;
    }

    private void Start () {
        HeyzapLib.load(true);
    }

    public static void SubmitScore(float score, string unit, string leaderboardID)
    {
        if (_instance == null || _instance.GetIdFromLeaderboard(leaderboardID) == string.Empty) {
            Debug.Log("HeyZap: Submiting not possible");
            return;
        }
        // The score goes in twice, as plain text and as display text with the unit appended; for
        // example 1500 and "m" give "1500" and "1500 m".
        HeyzapLib.submitScore(score.ToString(), score.ToString() + " " + unit, _instance.GetIdFromLeaderboard(leaderboardID));
    }

    public static void OpenLeaderboard(string leaderboardID)
    {
        if (_instance == null || _instance.GetIdFromLeaderboard(leaderboardID) == string.Empty) {
            Debug.Log("HeyZap: Opening leaderboard not possible");
            return;
        }
        HeyzapLib.showLeaderboards(_instance.GetIdFromLeaderboard(leaderboardID));
    }

    public static void CheckIn()
    {
        HeyzapLib.checkin();
    }

    /// <summary>
    /// Linear search that returns the id of the first entry whose name matches exactly. Later
    /// duplicates are ignored, and a miss returns an empty string, which the callers treat as
    /// unmapped.
    /// </summary>
    private string GetIdFromLeaderboard(string name) {
        foreach(LeaderboardMapping lbMap in leaderboardsMapping) {
            if (lbMap.leaderboardName == name) {
                return lbMap.leaderboardId;
            }
        }
        return string.Empty;
    }
}
