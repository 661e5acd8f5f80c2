/*
 * Scoreboard opened by the Statistics key: it hides the round controls, fills the server, round
 * and player-count labels, and places one row per Photon player. Rows are reused: OnClearList
 * deactivates the shown rows into the pool, and GetGameObject takes from the pool before
 * instantiating new ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayerStatistics : MonoBehaviour
{
	
	[Header("Server")]
	public UILabel serverNameLabel;
	public UILabel roundLabel;
	public UILabel playersLabel;
	
	[Header("Others")]
	public GameObject element;
	public GameObject root, parent;
	
	List<Transform> activeTransform = new List<Transform>();
	List<Transform> pool = new List<Transform>();
	
	void Update(){
		if(qInput.GetKeyDown("Statistics")){
			UIRoundSystem.instance.OnSetShowController(false);
			OnShowStatistics();
		}
	}
	void OnShowStatistics(){
		root.SetActive(true);
		// Returns rows from an earlier opening to the pool, so repeated presses do not stack rows.
		OnClearList();
		serverNameLabel.text = PhotonNetwork.room.name;
		playersLabel.text = Localization.Get("Players") + ": " + PhotonNetwork.room.playerCount + "/" + PhotonNetwork.room.maxPlayers;
		roundLabel.text = Localization.Get("Round") + ": " + PhotonCustomValue.GetRound(PhotonNetwork.room);
		PhotonPlayer[] players = PhotonNetwork.playerList;
		for(int i = 0; i < players.Length; i++){
			GameObject g = GetGameObject();
			Transform t = g.transform;
			g.SetActive(true);
			g.GetComponent<UIPlayerStatisticsElement>().Set(players[i]);
			activeTransform.Add(t);
			// Rows step down 15 units from y=60, so the third player (i=2) sits at y=30; the i==0
			// branch gives the same value as the formula.
			if(i == 0){
				t.localPosition = Vector3.up * 60;
			}
			else{
				t.localPosition = Vector3.up * (60 - 15 * i);
			}
		}
	}
	public void OnCloseStatistics(){
		OnClearList();
		root.SetActive(false);
		UIRoundSystem.instance.OnSetShowController(true);
	}
	
	GameObject GetGameObject(){
		GameObject g;
		if(pool.Count != 0){
			g = pool[0].gameObject;
			pool.RemoveAt(0);
		}
		else{
			g = (GameObject)GameObject.Instantiate(element, Vector3.zero, Quaternion.identity);
			// Parenting keeps world scale, so local scale is reset to one afterwards.
			g.transform.parent = parent.transform;
			g.transform.localScale = Vector3.one;
		}
		return g;
	}
	void OnClearList(){
		if(activeTransform.Count != 0){
			for(int i = 0; i < activeTransform.Count; i++){
				activeTransform[i].gameObject.SetActive(false);
				pool.Add(activeTransform[i]);
			}
			activeTransform.Clear();
		}
	}
}
