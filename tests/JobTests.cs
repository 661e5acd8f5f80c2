using UnityEngine;
using System.Linq;
using Xunit;

/// <summary>One test a job of shared/DESIGN.md, through the scenes that the start builds.</summary>
public class JobTests
{
	[Fact]
	public void Lobby_NameCountVersionAndJoiningLoadsTheLevel(){
		World.Menu();
		World.Run("type Ann", "create Bob");
		Assert.Equal("Ann", World.Name());
		// GUI.Label records its text as it stands and GUI.Button wraps it in square brackets, so
		// these plain strings are labels drawn in the last frame.
		Assert.Contains("The room has been created", GUI.drawn);
		Assert.Contains("Players in game: 1", GUI.drawn);
		Assert.Contains("Version: 1.0", GUI.drawn);
		// Joining a room that the other player created loads the level; the local player is not
		// master, and with no team yet the HUD shows Dead under the spectator camera.
		World.Run("click Join Room");
		Assert.Equal("Tibers", PhotonNetwork.room.name);
		Assert.False(PhotonNetwork.isMasterClient);
		Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
		Assert.True(World.Shown("SpectatorCamera"));
		Assert.Equal("Dead", World.Text("Team"));
	}

	[Fact]
	public void WaitingForPlayers_StatusEveryFourSecondsAsAColouredBystander(){
		World.Game();
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal(16, PhotonNetwork.room.maxPlayers);
		Assert.Equal("Waiting for other players", World.Text("Status"));
		Assert.Equal("Bystander", World.Text("Team"));
		Assert.Contains(World.Find<PlayerController>().color, RoundSystem.instance.playerColors);
		// Four seconds are eighty frames; the status gains a second line from the repeated notice,
		// while the state stays WaitPlayer with only one player.
		World.Run("wait 4");
		Assert.Equal("Waiting for other players\nWaiting for other players", World.Text("Status"));
		Assert.Equal(RoundSystem.RoundState.WaitPlayer, RoundSystem.instance.roundState);
	}

	[Fact]
	public void RoundStart_DealsTeamsSpawnsWeaponsAndStartsPlayAndItems(){
		World.Game();
		// With a second player the round starts within nine seconds: one player is dealt Murder,
		// the other Bystander, and each gets a different spawn index.
		World.Run("join Bob", "wait 9");
		PhotonPlayer[] players = PhotonNetwork.playerList;
		Assert.Single(players, p => World.Team(p) == RoundSystem.Team.Murder);
		Assert.Single(players, p => World.Team(p) == RoundSystem.Team.Bystander);
		Assert.NotEqual(PhotonCustomValue.GetSpawnPosition(players[0]), PhotonCustomValue.GetSpawnPosition(players[1]));
		Assert.Equal(1, PhotonCustomValue.GetRound(PhotonNetwork.room));
		Assert.Equal(RoundSystem.RoundState.StartRound, RoundSystem.instance.roundState);
		PlayerController me = World.Find<PlayerController>();
		bool murder = World.Team(PhotonNetwork.player) == RoundSystem.Team.Murder;
		// The weapon follows the dealt team, so the expected value first reads the local player's
		// team rather than assuming one.
		Assert.Equal(murder ? PlayerController.Weapon.Knife : PlayerController.Weapon.Pistol, me.weapon);
		Assert.Equal(RoundSystem.instance.spawns[PhotonCustomValue.GetSpawnPosition(PhotonNetwork.player)].position, me.transform.position);
		// Nine more seconds move StartRound to PlayRound, which spawns pickup items; spawnItems
		// counts two at this point.
		World.Run("wait 9");
		Assert.Equal(RoundSystem.RoundState.PlayRound, RoundSystem.instance.roundState);
		Assert.NotNull(World.Find<PickupItem>());
		Assert.Equal(2, RoundSystem.instance.spawnItems.Count);
	}

	[Fact]
	public void RoundEnd_LastSideWinsSavesStatisticsThenWaitsAgain(){
		World.Game();
		// The other player leaves right after the round starts, so only the local side remains and
		// it wins whichever team it was dealt: one round played, one won.
		World.Run("join Bob", "wait 9", "leave Bob");
		bool murder = World.Team(PhotonNetwork.player) == RoundSystem.Team.Murder;
		Assert.Equal(murder ? "Murder win" : "Bystanders won", World.Text("MainStatusLabel"));
		Assert.EndsWith("Bob Disconnect", World.Text("Status"));
		Assert.Equal(RoundSystem.RoundState.EndRound, RoundSystem.instance.roundState);
		Assert.Equal(1, PlayerPrefs.GetInt("Rounds"));
		Assert.Equal(1, PlayerPrefs.GetInt("WinRounds"));
		// The XP award depends on the side that won: 10 for a murderer win, 7 for bystanders.
		Assert.Equal(murder ? 10 : 7, PlayerPrefs.GetInt("XP"));
		// Six seconds into EndRound the round goes back to WaitPlayer and the local player is a
		// Bystander again.
		World.Run("wait 6");
		Assert.Equal(RoundSystem.RoundState.WaitPlayer, RoundSystem.instance.roundState);
		Assert.Equal("Bystander", World.Text("Team"));
		Assert.EndsWith("Waiting for other players", World.Text("Status"));
	}

	[Fact]
	public void PlayersJoiningAndLeaving_StatusMasterToastAndPing(){
		World.Menu();
		// Another player creates and hosts the room here; when that host leaves, the local player
		// becomes master and the toast names them.
		World.Run("create Alice", "click Join Room", "join Bob", "leave Alice");
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal(World.Name() + " Became a server administrator", World.Text("ToastLabel"));
		Assert.Equal("Alice Disconnect", World.Text("Status"));
		World.Run("join Carol", "wait 3");
		Assert.EndsWith("Carol Connect", World.Text("Status"));
		// Within three seconds the local player has published a Ping custom property.
		Assert.True(PhotonNetwork.player.customProperties.ContainsKey("Ping"));
		World.Run("wait 1");
		Assert.Null(World.Text("ToastLabel"));
	}

	[Fact]
	public void Chat_KeyOpensFilteredLineSentAndExpires(){
		World.Game();
		World.Run("press T");
		// Pressing T gives the chat input focus; submitting the line sends it and releases the
		// focus.
		Assert.True(UICamera.inputHasFocus);
		World.Run("type hello SHIT", "submit");
		// The filter masks the word whatever its case, with one asterisk per letter.
		Assert.Equal(World.Name() + ": hello ****", World.Text("ChatLabel"));
		Assert.False(UICamera.inputHasFocus);
		World.Run("wait 5");
		Assert.Equal("", World.Text("ChatLabel"));
	}

	[Fact]
	public void PistolItemsAndGraves_ArePickedUpAndPooled(){
		World.Game();
		// Eighteen seconds cover both nine-second steps, so PlayRound has already spawned its
		// items.
		World.Run("join Bob", "wait 18");
		PickupItem item = World.Find<PickupItem>();
		// A pickup event from the other player removes the item, and spawnItems counts three
		// afterwards.
		World.Run("rpc Bob PhotonOnEventDispatch PickupItem " + item.id);
		Assert.Null(World.Find<PickupItem>());
		Assert.Equal(3, RoundSystem.instance.spawnItems.Count);
		World.Run("rpc Bob PhotonCreatePickupPistol 1,0,2 5");
		PickupPistol pistol = World.Find<PickupPistol>();
		Assert.Equal(new Vector3(1, 0, 2), pistol.transform.position);
		World.Run("rpc Bob PhotonOnEventDispatch PickupPistol 5");
		Assert.Null(World.Find<PickupPistol>());
		RoundSystem.instance.CreatePickupPistol(new Vector3(3, 0, 0));
		// Creating a pistol again returns the same object rather than a new one, so picked-up
		// pistols are pooled.
		Assert.Same(pistol, World.Find<PickupPistol>());
		World.Run("rpc Bob PhotonCreateGrave 1,0,2 0,90,0");
		GraveSystem grave = World.Find<GraveSystem>();
		Assert.Equal("Bob", grave.name);
		// Six seconds after the other player leaves, the round has ended and both the grave and
		// the dropped pistol are gone.
		World.Run("leave Bob", "wait 6");
		Assert.Null(World.Find<GraveSystem>());
		Assert.Null(World.Find<PickupPistol>());
		RoundSystem.instance.CreateGrave(Vector3.zero, Vector3.zero);
		// A new grave reuses the pooled object and takes the creating player's name and colour.
		Assert.Same(grave, World.Find<GraveSystem>());
		Assert.Equal(World.Name(), grave.name);
		Assert.Equal(PhotonCustomValue.GetPlayerColor(PhotonNetwork.player), grave.playerColor);
	}

	[Fact]
	public void Kick_TheMasterDropsAPlayerAndTheKickedOneLeaves(){
		World.Game();
		// Tab opens the statistics and the master clicks Kick 2 there; one second later only the
		// local player is left.
		World.Run("join Bob", "press Tab", "click Kick 2", "wait 1");
		Assert.Single(PhotonNetwork.playerList);
		Assert.EndsWith("Bob Disconnect", World.Text("Status"));
		// Calling OnKickPlayer with the local player runs the kicked side: a Kicks counter, a
		// status line, a message saved for the menu, and one second later the room is left.
		RoundSystem.instance.OnKickPlayer(PhotonNetwork.player);
		Assert.Equal(1, PlayerPrefs.GetInt("Kicks"));
		Assert.EndsWith(World.Name() + " kicked from the server", World.Text("Status"));
		Assert.Equal("You kicked from the server", PlayerPrefs.GetString("MessageGame"));
		World.Run("wait 1");
		Assert.False(PhotonNetwork.inRoom);
		// Buttons are recorded in square brackets, so this finds the menu's Create Room button
		// drawn in the last frame.
		Assert.Contains("[Create Room]", GUI.drawn);
	}

	[Fact]
	public void Pause_PanelInsteadOfTheHudAndExitToTheMenu(){
		World.Game();
		World.Run("click Pause");
		// The pause panel replaces the HUD; Exit leaves the room and returns to the menu.
		Assert.True(World.Shown("PausePanel"));
		Assert.False(World.Shown("HUD"));
		World.Run("click Exit");
		Assert.False(PhotonNetwork.inRoom);
		Assert.Contains("[Create Room]", GUI.drawn);
	}

	[Fact]
	public void Statistics_TabShowsRoomAndPlayersAndCloseHidesThem(){
		World.Game();
		World.Run("join Bob", "press Tab");
		Assert.Equal("Tibers", World.Text("ServerName"));
		Assert.Equal("Players: 2/16", World.Text("PlayerCount"));
		Assert.Equal("Round: 0", World.Text("RoundCount"));
		// The local player, a Bystander, is tinted 3399FF; the other player has no team in round 0
		// and gets the default FFCC00, the same codes the team colour fact checks.
		Assert.Equal(new string[]{ "[3399FF]" + World.Name() + "[-]", "[FFCC00]Bob[-]" }, Engine.objects.Where(g => g.name == "RowName" && g.activeInHierarchy).Select(g => g.GetComponent<UILabel>().text));
		// While the statistics are open a touch does not bring up the joystick; after Close the
		// same touch does.
		World.Run("touch began 100 100", "touch ended 100 100");
		Assert.False(World.Shown("Joy"));
		World.Run("click Close", "touch began 100 100");
		Assert.Null(World.Text("ServerName"));
		Assert.False(World.Shown("RowName"));
		Assert.True(World.Shown("Joy"));
	}

	[Fact]
	public void PlayerName_DefaultThenCleanedAndSavedThroughThePopUp(){
		World.Menu();
		Assert.Matches(@"^Player \d+$", PlayerPrefsSystem.GetPlayerName());
		// The colour tag is stripped and the swear word masked before the pop-up shows the name.
		World.Run("click Player Name", "type [FF0000]Ann fuck", "submit");
		Assert.Equal("Ann ****", World.Text("PopUpInput"));
		World.Run("click PopUpRight");
		Assert.False(World.Shown("PopUpPanel"));
		Assert.Equal("Ann ****", PlayerPrefsSystem.GetPlayerName());
		// A restart in the same process keeps the name, because PlayerPrefs live in static memory
		// here.
		Program.Start();
		Assert.Equal("Ann ****", World.Name());
	}

	[Fact]
	public void Input_KeyEdgesTouchButtonsJoystickAndRotation(){
		World.Game();
		Input.keys.Add(KeyCode.F);
		// These checks run between frames, after Frame has copied keys into lastKeys, so the
		// engine's own edge has already passed; qInput reports the press after the second frame
		// but not after the third, and the release the same way.
		Engine.Frame();
		Engine.Frame();
		Assert.True(qInput.GetKeyDown("ActiveWeapon"));
		Engine.Frame();
		Assert.False(qInput.GetKeyDown("ActiveWeapon"));
		Assert.True(qInput.GetKey("ActiveWeapon"));
		Input.keys.Remove(KeyCode.F);
		Engine.Frame();
		Engine.Frame();
		Assert.True(qInput.GetKeyUp("ActiveWeapon"));
		Engine.Frame();
		Assert.False(qInput.GetKeyUp("ActiveWeapon") || qInput.GetKey("ActiveWeapon"));

		GameObject fire = Engine.objects.First(g => g.name == "Fire");
		// An on-screen button reports through the OnPress message, true on press and false on
		// release, and qInput turns each into an edge a frame later.
		fire.SendMessage("OnPress", true);
		Engine.Frame();
		Assert.True(qInput.GetKeyDown("Fire"));
		fire.SendMessage("OnPress", false);
		Engine.Frame();
		Assert.True(qInput.GetKeyUp("Fire"));

		// On a phone nothing maps the keyboard, so the touch axes stay.
		qInputSettings settings = Engine.objects.First(g => g.name == "qInputSettings").GetComponent<qInputSettings>();
		settings.isMobile = true;
		// Two touches at once: the one dragged 512 px right gives Horizontal 1 and moves the stick
		// 0.3 units from the pad, and the one dragged 16 px right gives Mouse X 10.
		World.Run("touch began 100 100", "touch moved 612 100", "touch began 1000 300 1", "touch moved 1016 300 1");
		Assert.Equal(1f, qInput.GetAxis("Horizontal"), 3);
		Assert.Equal(0.3f, Vector3.Distance(World.Find<qInputJoystick>().Joy.transform.position, World.Find<qInputJoystick>().Stick.transform.position), 3);
		Assert.Equal(10f, qInput.GetAxis("Mouse X"), 3);
		// Lifting both fingers brings both axes back to 0 and hides the joystick.
		World.Run("touch ended 612 100", "touch ended 1016 300 1");
		settings.isMobile = false;
		Assert.Equal(0f, qInput.GetAxis("Horizontal"));
		Assert.Equal(0f, qInput.GetAxis("Mouse X"));
		Assert.False(World.Shown("Joy"));
	}

	[Fact]
	public void SoundManager_PlayPauseResumeStopPoolingAndVolume(){
		World.Game();
		qSoundManager.Play("Shot");
		qSoundObject shot = World.Find<qSoundObject>();
		Assert.True(shot.soundSource.isPlaying);
		// Wait turns seconds into frames: 1.1 s is 22 frames of 0.05 s, past the shot's end, so
		// its object is inactive again in the pool.
		Engine.Wait(1.1f);
		Assert.False(shot.gameObject.activeInHierarchy);
		qSoundManager.Play("Music", true);
		qSoundObject music = World.Find<qSoundObject>();
		Assert.NotSame(shot, music);
		qSoundManager.Play("Shot");
		Assert.True(shot.gameObject.activeInHierarchy);
		Engine.Wait(1f);
		qSoundManager.Pause("Music");
		Assert.False(music.soundSource.isPlaying);
		// The music started before the one-second wait, which is 20 frames at pitch 1, so its clip
		// time is 1.0.
		Assert.Equal(1f, music.soundSource.time, 2);
		qSoundManager.UnPause("Music", 0.5f);
		Assert.True(music.soundSource.isPlaying);
		Assert.Equal(0.5f, music.soundSource.volume);
		qSoundManager.Stop("Music");
		Assert.False(music.gameObject.activeInHierarchy);
		qSoundManager.SetGlobalVolume(0.3f);
		Assert.Equal(0.3f, qSoundManager.GetGlobalVolume());
		qSoundManager.SetGlobalVolume(1f);
		// At half speed the 1 s shot plays for 2 s before it goes back to the pool.
		qSoundManager.Play("Shot", 1, false, 0.5f);
		// Pitch 0.5 moves the clip time 0.025 s a frame, so the 1 s clip needs 40 frames; after 30
		// frames it is still playing, and after 42 it has stopped.
		Engine.Wait(1.5f);
		Assert.True(shot.gameObject.activeInHierarchy);
		Engine.Wait(0.6f);
		Assert.False(shot.gameObject.activeInHierarchy);
		// A manager kept across a level load forgets the sound objects the load dropped.
		qSoundManager manager = World.Find<qSoundManager>();
		Object.DontDestroyOnLoad(manager);
		qSoundManager.Play("Music", true);
		// Exit loads another level; Stop is then expected not to fail on the dropped object, and
		// Play to bring up a sound object that plays.
		World.Run("click Pause", "click Exit");
		qSoundManager.Stop("Music");
		qSoundManager.Play("Music", true);
		Assert.True(World.Find<qSoundObject>().soundSource.isPlaying);
		// Deactivating the kept manager takes it out of the frame loop for later facts, since
		// level loads no longer remove it.
		manager.gameObject.SetActive(false);
	}

	[Fact]
	public void TeamColoursClickCallbacksAndDeviceInfo(){
		PhotonPlayer ann = new PhotonPlayer{ name = "Ann" };
		// With no team the name is wrapped in FFCC00, Murder gives FF3300 and Bystander 3399FF;
		// the string overload replaces a colour tag the text already has.
		Assert.Equal("[FFCC00]Ann[-]", UIColor.TeamColor(ann));
		PhotonCustomValue.SetTeam(ann, RoundSystem.Team.Murder);
		Assert.Equal("[FF3300]Ann[-]", UIColor.TeamColor(ann));
		PhotonCustomValue.SetTeam(ann, RoundSystem.Team.Bystander);
		Assert.Equal("[3399FF]Ann[-]", UIColor.TeamColor(ann));
		Assert.Equal("[FF3300]Ann[-]", UIColor.TeamColor("[3399FF]Ann[-]", UIColor.tColor.Red));
		Assert.Equal("[FFCC00]Ann[-]", UIColor.TeamColor("Ann", UIColor.tColor.Yellow));

		World.Menu();
		World.Run("click Player Name");
		Assert.True(World.Shown("PopUpPanel"));

		// Off a device both fields keep their defaults: null and 0.
		Assert.Null(new DeviceInfo().CODENAME);
		Assert.Equal(0, new DeviceInfo().SDK);
	}
}
