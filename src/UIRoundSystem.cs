/*
 * Awake registers the HUD instance. UpdateTeam shows the team's localized name, and
 * OnSetShowController toggles joystick and rotation input together.
 */
using UnityEngine;

public class UIRoundSystem : MonoBehaviour
{
	public GameObject uiPanel;
	public UILabel teamLabel;

	public static UIRoundSystem instance;

	void Awake(){
		instance = this;
	}

	public void UpdateTeam(RoundSystem.Team team){
		teamLabel.text = Localization.Get(team.ToString());
	}

	public void OnSetShowController(bool show){
		qInputJoystick.SetActive(show);
		qInputRotation.SetActive(show);
	}
}
