using UnityEngine;

/// <summary>
/// On the "Controller" prefab: the local player's body and the spectator camera.
/// </summary>
public class ControllerSystem : MonoBehaviour
{
	public PlayerController playerController;
	public GameObject playerCamera;
	public RoundSystem.Team team;

	public static ControllerSystem instance;

	void Awake(){
		instance = this;
	}

	public void DeactiveAll(){
		playerController.gameObject.SetActive(false);
		playerCamera.SetActive(false);
	}

	public void SetActivePlayer(bool active, RoundSystem.Team playerTeam, Vector3 pos, Vector3 rot){
		team = playerTeam;
		// A player made for a new round starts unarmed.
		playerController.SetPlayerWeapon(PlayerController.Weapon.None);
		playerController.transform.position = pos;
		playerController.transform.eulerAngles = rot;
		playerController.gameObject.SetActive(active);
	}

	public void SetActiveCamera(bool active, Vector3 pos, Vector3 rot){
		team = RoundSystem.Team.Dead;
		playerCamera.transform.position = pos;
		playerCamera.transform.eulerAngles = rot;
		playerCamera.SetActive(active);
	}

	public void SetColor(){
		playerController.color = RoundSystem.instance.playerColors[PhotonCustomValue.GetPlayerColor(PhotonNetwork.player)];
	}
}
