/*
 * Each setter adds one to its counter in PlayerPrefs through Add.
 */
using UnityEngine;

/// <summary>
/// Saved round counters.
/// </summary>
public static class PlayerStatistics
{
	public static void SetRounds(){
		Add("Rounds");
	}

	public static void SetWinRounds(){
		Add("WinRounds");
	}

	public static void SetLostRounds(){
		Add("LostRounds");
	}

	public static void Add(string key, int value = 1){
		// An unset key reads as 0, so the first SetRounds stores 1.
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + value);
	}
}
