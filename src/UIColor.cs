/*
 * Wraps player names in NGUI colour tags, chosen either by the player's team or by an explicit
 * colour.
 */
using UnityEngine;

public static class UIColor
{
	public enum tColor{Red, Blue, Yellow}

	public static string TeamColor(PhotonPlayer player){
		string name = player.name;
		if(PhotonCustomValue.GetTeam(player) == RoundSystem.Team.Bystander){
			name = "[3399FF]" + name + "[-]";
		}
		else if(PhotonCustomValue.GetTeam(player) == RoundSystem.Team.Murder){
			name = "[FF3300]" + name + "[-]";
		}
		else{
			// Any team other than Bystander or Murder gets yellow.
			name = "[FFCC00]" + name + "[-]";
		}
		return name;
	}
	
	public static string TeamColor(string nick, tColor col){
		// Existing markup is stripped from the nick first, which the player overload does not do.
		nick = NGUIText.StripSymbols(nick);
		switch(col){
		case tColor.Blue:
			nick = "[3399FF]" + nick + "[-]";
			break;
		case tColor.Red:
			nick = "[FF3300]" + nick + "[-]";
			break;
		case tColor.Yellow:
			nick = "[FFCC00]" + nick + "[-]";
			break;
		}
		return nick;
	}
}
