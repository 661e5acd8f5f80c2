/*
 * Set fills the labels from a player and keeps that player, so the row's Kick button passes it to
 * RoundSystem.instance.OnKickPlayer.
 */
using UnityEngine;

/// <summary>
/// One row of the statistics list.
/// </summary>
public class UIPlayerStatisticsElement : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel pingLabel;

	PhotonPlayer player;

	public void Set(PhotonPlayer p){
		player = p;
		nameLabel.text = UIColor.TeamColor(p);
		pingLabel.text = PhotonCustomValue.GetPing(p).ToString();
	}

	public void OnKick(){
		RoundSystem.instance.OnKickPlayer(player);
	}
}
