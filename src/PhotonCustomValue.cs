using UnityEngine;
using System.Collections;

/// <summary>
/// Values every client reads, kept in the custom properties of a player or of the room. An unset
/// value reads as 0, which for the team is Dead.
/// </summary>
public static class PhotonCustomValue
{
	public static void SetTeam(PhotonPlayer player, RoundSystem.Team team){
		Set(player, "Team", (int)team);
	}

	public static RoundSystem.Team GetTeam(PhotonPlayer player){
		return (RoundSystem.Team)Get(player.customProperties, "Team");
	}

	public static void SetSpawnPosition(PhotonPlayer player, int spawn){
		Set(player, "Spawn", spawn);
	}

	public static int GetSpawnPosition(PhotonPlayer player){
		return Get(player.customProperties, "Spawn");
	}

	public static void SetPlayerColor(PhotonPlayer player, int color){
		Set(player, "Color", color);
	}

	public static int GetPlayerColor(PhotonPlayer player){
		return Get(player.customProperties, "Color");
	}

	public static void UpdatePing(PhotonPlayer player){
		Set(player, "Ping", PhotonNetwork.GetPing());
	}

	public static int GetPing(PhotonPlayer player){
		return Get(player.customProperties, "Ping");
	}

	/// <summary>
	/// Adds one to the room's round count.
	/// </summary>
	public static void SetRound(Room room){
		Hashtable h = new Hashtable();
		h["Round"] = GetRound(room) + 1;
		room.SetCustomProperties(h);
	}

	public static int GetRound(Room room){
		return Get(room.customProperties, "Round");
	}

	static void Set(PhotonPlayer player, string key, int value){
		Hashtable h = new Hashtable();
		h[key] = value;
		player.SetCustomProperties(h);
	}

	static int Get(Hashtable properties, string key){
		return properties.ContainsKey(key) ? (int)properties[key] : 0;
	}
}
