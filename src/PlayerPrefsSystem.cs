using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public static class PlayerPrefsSystem
{
	public static void SetKicks(){
		PlayerStatistics.Add("Kicks");
	}

	/// <summary>
	/// Saves the name and makes it the name the other players see.
	/// </summary>
	public static void SetPlayerName(string name){
		ObscuredPrefs.SetString("PlayerName", name);
		PhotonNetwork.playerName = name;
	}

	public static string GetPlayerName(){
		return ObscuredPrefs.GetString("PlayerName");
	}
}
