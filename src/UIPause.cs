/*
 * Toggles a pause panel with the Pause key, hiding the round UI while it shows, and loads the Menu
 * scene after leaving the Photon room.
 */
using UnityEngine;

public class UIPause : MonoBehaviour
{
	public GameObject pausePanel;
	
	bool show = false;
	
	public static UIPause instance;

	void Start(){
		instance = this;
		Localization.language = PlayerPrefs.GetString("Language");
	}
	
	void Update(){
		if(qInput.GetKeyDown("Pause")){
			OnPause();
		}
	}
	
	public void OnPause(){
		show = !show;
		
		pausePanel.SetActive(show);
		UIRoundSystem.instance.uiPanel.SetActive(!show);
	}

	public void OnExit(){
		PhotonNetwork.LeaveRoom();
	}

	void OnLeftRoom(){
		Application.LoadLevel("Menu");
	}
}
