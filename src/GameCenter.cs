/*
 * Signs the local user into the platform's social service one frame after being asked, logs
 * whether that succeeded, and opens the leaderboard UI on request.
 */
using UnityEngine;
using System.Collections;

public class GameCenter : MonoBehaviour {
	
	public void Authenticate() {
		StartCoroutine(StartAuthentication());
	}

	IEnumerator StartAuthentication() {
		yield return null;
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	void ProcessAuthentication(bool success) {
		if (success) {
			Debug.Log("Authenticated");
		} else {
			Debug.Log("Failed to authenticate");
		}
	}
	
	public void OpenLeaderboards() {
		Social.ShowLeaderboardUI();
	}
}
