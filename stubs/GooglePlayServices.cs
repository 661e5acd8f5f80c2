// Stand-in for the leaderboard service: it is not rebuilt. Submitting the saved rounds count logs
// it instead.
using UnityEngine;

public static class GooglePlayServices
{
	public static void OnAddLeaderboardRounds(){
		Debug.Log("leaderboard rounds: " + PlayerPrefs.GetInt("Rounds"));
	}
}
