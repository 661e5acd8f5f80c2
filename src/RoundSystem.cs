/*
 * Runs the round loop of a networked murder game, with the master client in charge. Start
 * registers event listeners. The master then waits for a second player, deals teams, spawns and
 * colours through PhotonCustomValue, and sends OnCreatePlayer to everyone. PhotonCheckPlayers
 * decides the winner, and a FinishRound event restarts the loop six seconds later. Pistols, items
 * and graves are created on all clients by RPC, and each kind keeps an active list and a pool of
 * hidden objects for reuse. Most public methods only send an RPC, and the matching [RPC] method
 * does the work on each client.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class RoundSystem : Photon.MonoBehaviour
{

	/// <summary>
	/// Each client keeps its own copy of roundState, but only the master sends changes through
	/// UpdateRoundStatus.
	/// </summary>
	public enum RoundState{ WaitPlayer, StartRound, PlayRound, EndRound}
	public RoundState roundState;

	public enum Team{ Dead, Bystander, Murder }
	/// <summary>
	/// This client's team for the current round; OnFinishRoundSettings compares it with the winning
	/// team.
	/// </summary>
	public Team playerTeam;

	public GameObject player;
	public Color[] playerColors;
	public Transform[] spawns;

	public GameObject pickupPistol;
	/// <summary>
	/// Pickups that are visible now, each matched by its string id; pistolScenePool holds hidden
	/// ones for reuse.
	/// </summary>
	public List<PickupPistol> pistolScene = new List<PickupPistol>();
	List<PickupPistol> pistolScenePool = new List<PickupPistol>();

	/// <summary>
	/// Item spawn points that are free; a point moves to activeSpawnItems while an item stands on
	/// it, and back when the item is picked up or cleared.
	/// </summary>
	public List<Transform> spawnItems = new List<Transform>();
	List<Transform> activeSpawnItems = new List<Transform>();
	public GameObject pickupItem;
	List<PickupItem> itemScene = new List<PickupItem>();
	List<PickupItem> itemScenePool = new List<PickupItem>();
	
	public GameObject grave;
	List<Transform> graveScene = new List<Transform>();
	List<Transform> graveScenePool = new List<Transform>();

	bool isPause;
	/// <summary>
	/// Counts how long the app stays paused; see OnApplicationPause.
	/// </summary>
	System.Timers.Timer PauseTimer;


	/// <summary>
	/// Set by OnFinishRoundSettings so that PhotonCheckPlayers does nothing between a round's end
	/// and the next OnCreatePlayer.
	/// </summary>
	bool isFinishRound;

	public static RoundSystem instance;

	bool showCursor;


	void Awake(){
		instance = this;
	}

	/// <summary>
	/// Clients that are not the master join as spectators (Team.Dead) at a random spawn until the
	/// next round deals them a team.
	/// </summary>
	void Start(){
		player = PhotonNetwork.Instantiate("Controller", Vector3.zero, Quaternion.identity, 0);

		if(PhotonNetwork.isMasterClient){
			ActivationWaitPlayer();
		}
		else{
			int spawnPos = UnityEngine.Random.Range(0, spawns.Length);
			OnCreateCamera(spawns[spawnPos].position, spawns[spawnPos].eulerAngles);
		}

		EventSystem.AddEventListener("FinishRound", OnFinishRound);
		EventSystem.AddEventListener("PlayRound", OnPlayRound);
		EventSystem.AddEventListener("PickupPistol", OnPickupPistol);
		EventSystem.AddEventListener("PickupItem", OnPickupItem);

		InvokeRepeating("UpdatePing", 3f, 3f);

		// Incoming network messages are handled only from here on, after the listeners above are
		// registered and the player object exists.
		PhotonNetwork.isMessageQueueRunning = true;
	}


	void ActivationWaitPlayer(){

		PhotonCustomValue.SetPlayerColor(PhotonNetwork.player, UnityEngine.Random.Range(0, playerColors.Length));
		EventSystem.Dispatch("WaitPlayer");
		UpdateRoundStatus(RoundState.WaitPlayer);
		OnWaitPlayer();
		OnCreateBystander();
	}

	/// <summary>
	/// Checks again every 4 seconds while the state is still WaitPlayer. Once a second player is
	/// present it starts the round 4 seconds later, about 8 seconds in all.
	/// </summary>
	void OnWaitPlayer(){
		OnSendUIStatus(Localization.Get("Waiting for other players"), true);
		vp_Timer.In(4f, ()=>{
			if(roundState == RoundState.WaitPlayer){
				if(PhotonNetwork.playerList.Length <= 1){
					OnWaitPlayer();
				}
				else{
					vp_Timer.In(4f, ()=>{OnStartRound();});
				}
			}
		});
	}


	/// <summary>
	/// When local is true, only this screen shows the text; otherwise every client shows it through
	/// PhotonOnSendUIStatus.
	/// </summary>
	public void OnSendUIStatus(String text, bool local, string localize = ""){
		if(local){
			UIStatus.instance.OnNewLine(text);
		}
		else{
			photonView.RPC("PhotonOnSendUIStatus", PhotonTargets.All, text, localize);
		}
	}

	[RPC]
	void PhotonOnSendUIStatus(String text, string localize){
		// Each receiver puts its own translation of the localize key in place of "@", so a sent
		// "name @" with key "Connect" becomes the name followed by Localization.Get("Connect") in
		// that player's language.
		if(string.IsNullOrEmpty(localize)){
			UIStatus.instance.OnNewLine(text);
		}
		else{
			text = text.Replace("@", Localization.Get(localize));
			UIStatus.instance.OnNewLine(text);
		}
	}

	public void OnSendUIMainStatus(String text, string localize = ""){
		photonView.RPC("PhotonOnSendUIMainStatus", PhotonTargets.All, text, localize);
	}
	
	[RPC]
	void PhotonOnSendUIMainStatus(String text, string localize){
		if(string.IsNullOrEmpty(localize)){
			UIMainStatus.ShowText(text);
		}
		else{
			text = text.Replace("@", Localization.Get(localize));
			UIMainStatus.ShowText(text);
		}
	}



	public void OnSendChat(String text){
		text = NGUIText.StripSymbols(text);
		text = PhotonNetwork.player.name + ": " + text;
		photonView.RPC("PhotonOnSendChat", PhotonTargets.All, text);
	}

	/// <summary>
	/// Living players see only living senders, and dead players see only dead senders with a
	/// "*DEAD*" prefix. A message between a living and a dead player is dropped.
	/// </summary>
	[RPC]
	void PhotonOnSendChat(string text, PhotonMessageInfo info){
		if(PhotonCustomValue.GetTeam(info.sender) != Team.Dead && PhotonCustomValue.GetTeam(PhotonNetwork.player) != Team.Dead){
			UIChat.instance.OnNewLine(text);
		}
		else if(PhotonCustomValue.GetTeam(info.sender) == Team.Dead && PhotonCustomValue.GetTeam(PhotonNetwork.player) == Team.Dead){
			UIChat.instance.OnNewLine("*DEAD*" + text);
		}
	}



	 /// <summary>
	 /// Sets the Bystander team in the room properties and activates the controller at the spawn
	 /// index the master dealt for this round.
	 /// </summary>
	 void OnCreateBystander(){
		PhotonCustomValue.SetTeam(PhotonNetwork.player, Team.Bystander);
		UIRoundSystem.instance.UpdateTeam(Team.Bystander);

		ControllerSystem.instance.DeactiveAll();

		Transform spawn = spawns[PhotonCustomValue.GetSpawnPosition(PhotonNetwork.player)];

		ControllerSystem.instance.SetActivePlayer(true, Team.Bystander, spawn.position, spawn.eulerAngles);
		ControllerSystem.instance.SetColor();
	}

	void OnCreateMurder(){
		PhotonCustomValue.SetTeam(PhotonNetwork.player, Team.Murder);
		UIRoundSystem.instance.UpdateTeam(Team.Murder);
		
		ControllerSystem.instance.DeactiveAll();

		Transform spawn = spawns[PhotonCustomValue.GetSpawnPosition(PhotonNetwork.player)];

		ControllerSystem.instance.SetActivePlayer(true, Team.Murder, spawn.position, spawn.eulerAngles);
		ControllerSystem.instance.SetColor();
	}

	void OnCreateCamera(Vector3 pos, Vector3 rot){
		UIRoundSystem.instance.UpdateTeam(Team.Dead);
		PhotonCustomValue.SetTeam(PhotonNetwork.player, Team.Dead);

		ControllerSystem.instance.DeactiveAll();

		ControllerSystem.instance.SetActiveCamera(true, pos, rot);
    }



	/// <summary>
	/// The id is PhotonNetwork.time cut to whole seconds, so every client gives its copy of the
	/// pistol the same id string.
	/// </summary>
	public void CreatePickupPistol(Vector3 pos){
		int ID = (int)PhotonNetwork.time;
		photonView.RPC("PhotonCreatePickupPistol", PhotonTargets.All, pos, ID);
	}

	[RPC]
	void PhotonCreatePickupPistol(Vector3 pos, int id){
		PickupPistol pp = GetPickupPistol(pos);
		pp.id = id.ToString();
		pistolScene.Add(pp);
	}

	/// <summary>
	/// Reuses the oldest pooled pistol when there is one; otherwise instantiates a new one, turned
	/// -90 degrees on X.
	/// </summary>
	PickupPistol GetPickupPistol(Vector3 pos){
		PickupPistol t = null;
		if(pistolScenePool.Count != 0) {
			t = pistolScenePool[0];
			pistolScenePool.RemoveAt(0);
			t.gameObject.SetActive(true);
		}else{
			GameObject obj = GameObject.Instantiate(pickupPistol, Vector3.zero, Quaternion.Euler(-90, 0, 0)) as GameObject;
			t = obj.GetComponent<PickupPistol>();
		}
		t.SetPosition(pos);
		return t;
	}

	/// <summary>
	/// Hides and pools every pistol whose id matches; i-- keeps the loop from skipping the entry
	/// that moves into the removed slot.
	/// </summary>
	public void OnPickupPistol(object objID){
		string ID = (string)objID;
		for(int i = 0; i < pistolScene.Count; i++){
			if(pistolScene[i].id == ID){
				pistolScene[i].gameObject.SetActive(false);
				pistolScenePool.Add(pistolScene[i]);
				pistolScene.RemoveAt(i--);
			}
		}
	}

	void DeactiveAllPickupPistol(){
		for(int i = 0; i < pistolScene.Count; i++){
			pistolScene[i].gameObject.SetActive(false);
			pistolScenePool.Add(pistolScene[i]);
		}
		pistolScene.Clear();
	}



	/// <summary>
	/// Only the master schedules items. Integer Random.Range leaves out its upper bound, so the
	/// first item comes after 5 to 9 seconds and then one every 20 to 29 seconds.
	/// </summary>
	public void StartTimePickupItem(){
		if(PhotonNetwork.isMasterClient){
			InvokeRepeating("CreatePickupItem", UnityEngine.Random.Range(5, 10), UnityEngine.Random.Range(20, 30));
		}
	}

	/// <summary>
	/// Runs on every client and puts all occupied spawn points back into the free list.
	/// </summary>
	public void StopTimePickupItem(){
		CancelInvoke("CreatePickupItem");
		for(int i = 0, l = activeSpawnItems.Count; i < l; i++){
			spawnItems.Add(activeSpawnItems[i]);
		}
		activeSpawnItems.Clear();
	}
	
	/// <summary>
	/// Picks a free spawn point at random and marks it occupied, so two items never share a point.
	/// Once every point is occupied, no more items spawn until one is picked up.
	/// </summary>
	void CreatePickupItem(){
		if(!PhotonNetwork.isMasterClient){
			return;
		}
		if(spawnItems.Count < 1){
			return;
		}
		Transform spawn = spawnItems[UnityEngine.Random.Range(0, spawnItems.Count)];
		int id = (int)PhotonNetwork.time;

		activeSpawnItems.Add(spawn);
		spawnItems.Remove(spawn);

		photonView.RPC("PhotonCreatePickupItem", PhotonTargets.All, spawn.position, id);
	}
	
	[RPC]
	void PhotonCreatePickupItem(Vector3 pos, int id){
		PickupItem pp = GetPickupItem(pos);
		pp.id = id.ToString();
		itemScene.Add(pp);
	}

	PickupItem GetPickupItem(Vector3 pos){
		PickupItem t = null;
		if(itemScenePool.Count != 0) {
			t = itemScenePool[0];
			itemScenePool.RemoveAt(0);
			t.gameObject.SetActive(true);
		}else{
			GameObject obj = GameObject.Instantiate(pickupItem, Vector3.zero, Quaternion.Euler(-90, 0, 0)) as GameObject;
			t = obj.GetComponent<PickupItem>();
		}
		t.SetPosition(pos);
		return t;
	}

	/// <summary>
	/// The item's own spawn point is found by distance: the first occupied point within 2 units of
	/// the item is freed, so an item can appear there again.
	/// </summary>
	public void OnPickupItem(object objID){
		string ID = (string)objID;
		for(int i = 0; i < itemScene.Count; i++){
			if(itemScene[i].id == ID){
				for(int j = 0; j < activeSpawnItems.Count; j++){
					if(Vector3.Distance(activeSpawnItems[j].position, itemScene[i].mTransform.position) < 2f){
						spawnItems.Add(activeSpawnItems[j]);
						activeSpawnItems.RemoveAt(j);
						break;
					}
				}
				itemScene[i].gameObject.SetActive(false);
				itemScenePool.Add(itemScene[i]);
				itemScene.RemoveAt(i--);
			}
		}
	}

	void DeactiveAllPickupItem(){
		for(int i = 0; i < itemScene.Count; i++){
			itemScene[i].gameObject.SetActive(false);
			itemScenePool.Add(itemScene[i]);
		}
		itemScene.Clear();
		for(int i = 0; i < activeSpawnItems.Count; i++){
			spawnItems.Add(activeSpawnItems[i]);
		}
		activeSpawnItems.Clear();
	}



	/// <summary>
	/// A downward ray of up to 20 units places the grave on the ground. If nothing is hit, the
	/// given position is used.
	/// </summary>
	public void CreateGrave(Vector3 pos, Vector3 rot){
		RaycastHit hit;
		if(Physics.Raycast(pos, Vector3.down, out hit, 20)){
			pos = hit.point;
		}
		photonView.RPC("PhotonCreateGrave", PhotonTargets.All, pos, rot);
	}

	/// <summary>
	/// The grave takes the sender's name and player colour, so CreateGrave must be called by the
	/// client whose player died.
	/// </summary>
	[RPC]
	void PhotonCreateGrave(Vector3 pos, Vector3 rot, PhotonMessageInfo info){

		Transform t = null;
		if(graveScenePool.Count != 0) {
			t = graveScenePool[0];
			graveScenePool.RemoveAt(0);
			t.gameObject.SetActive(true);
			t.position = pos;
			t.eulerAngles = rot;
		}else{
			GameObject obj = GameObject.Instantiate(grave, pos, Quaternion.Euler(rot)) as GameObject;
			t = obj.transform;
		}
		graveScene.Add(t);
		t.GetComponent<GraveSystem>().playerColor = PhotonCustomValue.GetPlayerColor(info.sender);
		t.name = info.sender.name;
	}

	void DeactiveAllGrave(){
		for(int i = 0; i < graveScene.Count; i++){
			graveScene[i].gameObject.SetActive(false);
			graveScenePool.Add(graveScene[i]);
		}
		graveScene.Clear();
    }



	/// <summary>
	/// Sends the current round state to the new player only. Outside WaitPlayer the win check runs
	/// again, since a newcomer joins without a team.
	/// </summary>
	void OnPhotonPlayerConnected(PhotonPlayer playerConnect){
		if(PhotonNetwork.isMasterClient){

			OnSendUIStatus(playerConnect.name + " @", false, "Connect");

			UpdateRoundStatus(roundState, playerConnect);

			if(roundState != RoundState.WaitPlayer){
				OnCheckPlayers();
			}
		}
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer playerDisconnect){
		if(PhotonNetwork.isMasterClient){

			OnSendUIStatus(playerDisconnect.name + " @", false, "Disconnect");

			OnCheckPlayers();
		}
	}

	void OnMasterClientSwitched(PhotonPlayer newMaster){
		mShowToast.ShowLabel(newMaster.name + " " + Localization.Get("Became a server administrator"), 4);
	}



	/// <summary>
	/// Every client gets here through FinishRound and clears its pickups and graves, but only the
	/// master deals the new round.
	/// </summary>
	void OnStartRound(){

		DeactiveAllPickupPistol();
		DeactiveAllPickupItem();
		DeactiveAllGrave();

		if(PhotonNetwork.playerList.Length <= 1){
			ActivationWaitPlayer();
		}
		else if(PhotonNetwork.isMasterClient){

			// Both lists come back shuffled. Player i gets spawn index mSpawns[i], so there must
			// be at least as many spawns as players.
			List<PhotonPlayer> mPlayer = GetPlayerList();
			List<int> mSpawns = GetSpawnList();

			int murderID = UnityEngine.Random.Range(0, mPlayer.Count);

			for(int i = 0; i < mPlayer.Count; i++){
				if(murderID == i){
					PhotonCustomValue.SetTeam(mPlayer[i], Team.Murder);
				}
				else{
					PhotonCustomValue.SetTeam(mPlayer[i], Team.Bystander);
				}
				PhotonCustomValue.SetSpawnPosition(mPlayer[i], mSpawns[i]);
				PhotonCustomValue.SetPlayerColor(mPlayer[i], UnityEngine.Random.Range(0, playerColors.Length));
			}
			// Removing the murderer leaves only bystanders in the draw, so the pistol always goes
			// to a bystander. The check above ensures at least one is left.
			mPlayer.RemoveAt(murderID);

			int pistolID = mPlayer[UnityEngine.Random.Range(0, mPlayer.Count)].ID;
			// The round state and round counter are sent at 0.2 s and OnCreatePlayer at 0.5 s, so
			// the team properties set above are sent out before clients read them.
			vp_Timer.In(0.2f, ()=>{
				UpdateRoundStatus(RoundState.StartRound);
				PhotonCustomValue.SetRound(PhotonNetwork.room);
			});
			vp_Timer.In(0.5f, ()=>{
				photonView.RPC("OnCreatePlayer", PhotonTargets.All, pistolID);
			});
		}
	}
	[RPC]
	void OnCreatePlayer(int pistolID){
		
		// Only the master starts the shared countdown; on other clients this call does nothing.
		OnStartTimer();

		isFinishRound = false;

		StartTimePickupItem();

		if(PhotonCustomValue.GetTeam(PhotonNetwork.player) == Team.Bystander){
			OnCreateBystander();
			playerTeam = Team.Bystander;
			if(PhotonNetwork.player.ID == pistolID){
				ControllerSystem.instance.playerController.SetPlayerWeapon(PlayerController.Weapon.Pistol);
			}
		}
		else{
			OnCreateMurder();
			playerTeam = Team.Murder;
			ControllerSystem.instance.playerController.SetPlayerWeapon(PlayerController.Weapon.Knife);
		}

		EventSystem.Dispatch("StartRound");

		// After 4 seconds the master checks whether a round with these teams can go on.
		vp_Timer.In(4f, ()=>{
			if(PhotonNetwork.isMasterClient){
				OnCheckPlayers();
			}
		});
	}

	/// <summary>
	/// Draws players at random, without repeats, from a copy of the player list, giving a random
	/// order. For three players A, B, C it could return C, A, B.
	/// </summary>
	List<PhotonPlayer> GetPlayerList(){
		List<PhotonPlayer> players = PhotonNetwork.playerList.ToList();
		List<PhotonPlayer> mPlayer = new List<PhotonPlayer>();
		
		for(int i = players.Count, j = 0; j < i; j++){
			int random = UnityEngine.Random.Range(0, players.Count);
			mPlayer.Add(players[random]);
			players.RemoveAt(random);
		}
		return mPlayer;
	}

	/// <summary>
	/// Returns a random order of all spawn indices 0 to spawns.Length-1, built the same way as
	/// GetPlayerList.
	/// </summary>
	List<int> GetSpawnList(){
		List<int> mSpawns = new List<int>();
		
		List<int> spawnList = new List<int>();
		for(int k = 0; k < spawns.Length; k++){
			mSpawns.Add(k);
		}
		for(int k = 0; k < spawns.Length; k++){
			int random = UnityEngine.Random.Range(0, mSpawns.Count);
			spawnList.Add(mSpawns[random]);
			mSpawns.RemoveAt(random);
		}
		return spawnList;
	}




	void OnPlayRound(){
		UpdateRoundStatus(RoundState.PlayRound);
	}
	
	
	void OnStartFinishRound(){
		if(PhotonNetwork.isMasterClient){
			OnEventDispatch("FinishRound");
			UpdateRoundStatus(RoundState.EndRound);
		}
	}
	
	/// <summary>
	/// Registered on every client, so each one runs OnStartRound 6 seconds after the round ends.
	/// </summary>
	void OnFinishRound(){
		vp_Timer.In(6f, ()=>{
			OnStartRound();
		});
	}
	
	[RPC]
	void OnFinishRoundSettings(int winTeam){
		
		isFinishRound = true;
		StopTimePickupItem();

		PlayerStatistics.SetRounds();
		
		// A win gives 10 XP as Murder, 7 as Bystander and 3 if already dead. A loss always gives 3
		// XP.
		if(playerTeam == (Team)winTeam){
			PlayerStatistics.SetWinRounds();

			switch(ControllerSystem.instance.team){
			case Team.Murder:
				RankSystem.AddXP(10);
				break;
			case Team.Bystander:
				RankSystem.AddXP(7);
				break;
			case Team.Dead:
				RankSystem.AddXP(3);
				break;
			}
		}
		else{
			RankSystem.AddXP(3);
			PlayerStatistics.SetLostRounds();
		}
		GooglePlayServices.OnAddLeaderboardRounds();
	}


	
	void OnStartTimer(){
		if(PhotonNetwork.isMasterClient){
			photonView.RPC("PhotonOnStartTimer", PhotonTargets.All);
		}
	}
	
	[RPC]
	void PhotonOnStartTimer(PhotonMessageInfo info){
		// Subtracts the travel time of the RPC so that all clients fire close to 7 seconds after
		// the master sent it. If it was sent at time 100.0 and arrives at 100.3, the timer is 6.7
		// s.
		float time = (float)(7 - (PhotonNetwork.time - info.timestamp));
		vp_Timer.In(time, ()=>{
			// Only the master sends PlayRound to everyone, and each client then moves to PlayRound
			// through OnPlayRound.
			if(PhotonNetwork.isMasterClient){
				OnEventDispatch("PlayRound");
			}
		});
	}
	
	

	public void OnCheckPlayers(){
			if(PhotonNetwork.isMasterClient){
			PhotonCheckPlayers();
		}
		else{
			photonView.RPC("PhotonCheckPlayers", PhotonNetwork.masterClient);
		}
	}
	
	[RPC]
	public void PhotonCheckPlayers(){
		
		if(!PhotonNetwork.isMasterClient || isFinishRound){
			return;
		}
		
		PhotonPlayer[] mPlayers = PhotonNetwork.playerList;
		
		bool bystanders = false;
		bool murders = false;
		
		for(int i = 0; i < mPlayers.Length; i++){
			if(PhotonCustomValue.GetTeam(mPlayers[i]) == Team.Bystander){
				bystanders = true;
			}
			if(PhotonCustomValue.GetTeam(mPlayers[i]) == Team.Murder){
				murders = true;
			}
		}
		
		if(murders & !bystanders){
			OnWinMurders();
		}
		else if(bystanders & !murders){
 			OnWinBystanders();
		}
		else if(!bystanders & !murders){
			OnWinMurders();
		}
	}
	
	void OnWinMurders(){

		OnSendUIMainStatus("@", "Murder win");

		OnStartFinishRound();
		photonView.RPC("OnFinishRoundSettings", PhotonTargets.All, (int)Team.Murder);
	}
	
	void OnWinBystanders(){
		OnSendUIMainStatus("@", "Bystanders won");

		OnStartFinishRound();
		photonView.RPC("OnFinishRoundSettings", PhotonTargets.All, (int)Team.Bystander);
	}

	/// <summary>
	/// Clients that are not the master do nothing here. With a player given, only that player
	/// receives the state, which is how a late joiner is brought up to date.
	/// </summary>
	public void UpdateRoundStatus(RoundState status, PhotonPlayer photonPlayer = null){
		if(PhotonNetwork.isMasterClient){
			if(photonPlayer == null){
				photonView.RPC("PhotonUpdateRoundStatus", PhotonTargets.All, status.ToString());
			}
			else{
				photonView.RPC("PhotonUpdateRoundStatus", photonPlayer, status.ToString());
			}
		}
	}
	
	[RPC]
	void PhotonUpdateRoundStatus(string status){
		// The state is sent as its enum name and parsed back here, so the names must match on both
		// ends.
		roundState = (RoundState)Enum.Parse(typeof(RoundState), status);
	}



	void UpdatePing(){
		PhotonCustomValue.UpdatePing(PhotonNetwork.player);
	}



	/// <summary>
	/// A pause that lasts 20 seconds (Interval 20000 ms) calls UIPause.instance.OnExit and sends
	/// outgoing commands at once. Resuming earlier stops the timer and clears it.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		isPause = pauseStatus;
		if(isPause){
			if(PauseTimer == null){
				PauseTimer = new System.Timers.Timer();
				PauseTimer.Elapsed += new System.Timers.ElapsedEventHandler((object source, System.Timers.ElapsedEventArgs e) => {
					((System.Timers.Timer)source).Stop();
					PauseTimer = null;
					if(isPause){
						UIPause.instance.OnExit();
						PhotonNetwork.networkingPeer.SendOutgoingCommands();
					}
				} );
				PauseTimer.Interval = 20000;
				PauseTimer.Enabled = true;
			}
		}
		else{
			if(PauseTimer != null){
				PauseTimer.Stop();
				PauseTimer = null;
			}
		}
	}


	public void OnEventDispatch(string nameEvent, string obj = ""){
		photonView.RPC("PhotonOnEventDispatch", PhotonTargets.All, nameEvent, obj);
	}
	
	/// <summary>
	/// An empty or null obj dispatches the event with no argument; anything else is passed on as
	/// the argument.
	/// </summary>
	[RPC]
	void PhotonOnEventDispatch(string nameEvent, string obj = ""){
		if(string.IsNullOrEmpty(obj)){
			EventSystem.Dispatch(nameEvent);
		}
		else{
			EventSystem.Dispatch(nameEvent, obj);
		}
	}



	/// <summary>
	/// The kick RPC is sent at once, and the connection is closed 0.5 seconds later so that the RPC
	/// reaches the player first.
	/// </summary>
	public void OnKickPlayer(PhotonPlayer p){
		if(!PhotonNetwork.isMasterClient){
			return;
		}
		vp_Timer.In(0.5f, ()=>{PhotonNetwork.CloseConnection(p);});
		photonView.RPC("PhotonOnKickPlayer", p);
	}

	[RPC]
	void PhotonOnKickPlayer(){
		PlayerPrefsSystem.SetKicks();
		OnSendUIStatus(PhotonNetwork.player + " @", false, "kicked from the server");
		PlayerPrefs.SetString("MessageGame", Localization.Get("You kicked from the server"));
	}
}
