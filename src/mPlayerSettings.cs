/*
 * Assigns and edits the player's name through a popup. Start saves a random "Player N" name when
 * none is stored, otherwise re-saves the stored name after screening. The popup's submit callback
 * screens the typed text and writes it back into the field, and the OK callback saves whatever the
 * field then holds.
 */
using UnityEngine;

public class mPlayerSettings : MonoBehaviour {

	public string[] securityName;

	// Use this for initialization
	void Start () {
		if (!CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.HasKey("PlayerName")) {
			PlayerPrefsSystem.SetPlayerName("Player " + Random.Range(0, 9999));
		} else {
			PlayerPrefsSystem.SetPlayerName(OnSecurityName(PlayerPrefsSystem.GetPlayerName()));
		}
	}

	public void OnPlayerNameClick() {
		UIPopUp.ShowInput(
			PlayerPrefsSystem.GetPlayerName(), 
			Localization.Get("Player Name"), 
			18, UIInput.KeyboardType.Default, 
			new vp_GlobalCallback(OnPlayerNameSubmit),
			Localization.Get("Cancel"),  
			new vp_GlobalCallback(OnPlayerNameCancel), 
			"OK", new vp_GlobalCallback(OnPlayerNameEnter)
		);
	}

	void OnPlayerNameSubmit() {
		OnCheckPlayerName(UIPopUp.GetInputText());
		UIPopUp.SetInputText(BadWordSystem.Replace(UIPopUp.GetInputText()));
	}

	void OnPlayerNameEnter() {
		PlayerPrefsSystem.SetPlayerName(UIPopUp.GetInputText());
		UIPopUp.HidePopUp("Player");
	}

	void OnPlayerNameCancel() {
		UIPopUp.HidePopUp("Player");
	}

	void OnCheckPlayerName(string text) {


		// Names under three characters are replaced, not rejected; integer Random.Range excludes
		// 9999, so N runs from 0 to 9998.
		if(text.Length < 3 ) {
			UIPopUp.SetInputText("Player " + Random.Range(0,9999));
		}else {
			UIPopUp.SetInputText(OnSecurityName(text));
		}
	}

	string OnSecurityName(string text) {
		text = NGUIText.StripSymbols(text);
		if(Application.platform == RuntimePlatform.WindowsEditor) {
			return text;
		}else {
			// Only the input is lowercased, so securityName entries match only if they are
			// lowercase.
			string newText = text.ToLower();
			for (var i = 0; i < securityName.Length;i++) {
				if(newText.Contains(securityName[i])) return "Player " + Random.Range(0,9999);
			}
			return text;
		}
	}

}
