/*
 * Builds the objects the game scripts expect and wires their fields by hand. Register stores the
 * two scene builders by name and builds the "Controller" prefab at once; Program.Start calls it
 * before loading "Menu". Child, Label, Button and Input create named objects under a parent. A
 * parent that is not in the scene's object list is treated as a prefab, so a whole prefab tree
 * stays out of the scene. Panels are filled with their children while active and deactivated last,
 * which leaves them hidden until a script shows them.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// The scenes "Menu" and "Game" and the "Controller" prefab, built in code the way the scene files
/// would hold them.
/// </summary>
public static class Scenes
{
	public static void Register(){
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Game"] = Game;
		Resources.assets["Controller"] = Controller();
	}

	static void Menu(){
		GameObject menu = new GameObject("Menu");
		qConnect connect = menu.AddComponent<qConnect>();
		connect.version = "1.0";
		connect.levelName = "Game";
		mPlayerSettings settings = menu.AddComponent<mPlayerSettings>();
		settings.securityName = new string[]{ "admin", "moderator" };
		// A null parent puts the button at the top of the scene. It prints as "[Player Name]", and
		// clicking it calls OnPlayerNameClick.
		Button("Player Name", null, settings.OnPlayerNameClick);

		UIPopUp popUp = new GameObject("PopUp").AddComponent<UIPopUp>();
		popUp.panel = new GameObject("PopUpPanel");
		popUp.titleLabel = Label("PopUpTitle", popUp.panel);
		popUp.input = Input("PopUpInput", popUp.panel, popUp.OnSubmit);
		// Each button gets a UILabel so the popup can set its text and the screen prints it as
		// "[PopUpLeft: text]".
		popUp.leftLabel = Button("PopUpLeft", popUp.panel, popUp.OnLeft).AddComponent<UILabel>();
		popUp.rightLabel = Button("PopUpRight", popUp.panel, popUp.OnRight).AddComponent<UILabel>();
		// The panel is hidden only after its title, input and buttons are built under it.
		popUp.panel.SetActive(false);
	}

	static void Game(){
		GameObject hud = new GameObject("HUD");
		UIRoundSystem ui = hud.AddComponent<UIRoundSystem>();
		ui.uiPanel = hud;
		ui.teamLabel = Label("Team", hud);
		hud.AddComponent<UIStatus>().label = Label("Status", hud);
		UIMainStatus mainStatus = new GameObject("MainStatus").AddComponent<UIMainStatus>();
		// Created at top level, not under HUD, and hidden until a script shows it.
		mainStatus.label = Label("MainStatusLabel", null);
		mainStatus.label.gameObject.SetActive(false);
		mShowToast toast = new GameObject("Toast").AddComponent<mShowToast>();
		toast.label = Label("ToastLabel", null);
		toast.label.gameObject.SetActive(false);

		UIChat chat = new GameObject("UIChat").AddComponent<UIChat>();
		chat.label = Label("ChatLabel", chat.gameObject);
		chat.mInput = Input("ChatInput", chat.gameObject, chat.OnSubmit);

		UIPause pause = new GameObject("UIPause").AddComponent<UIPause>();
		pause.pausePanel = new GameObject("PausePanel");
		Button("Exit", pause.pausePanel, pause.OnExit);
		pause.pausePanel.SetActive(false);

		UIPlayerStatistics statistics = new GameObject("UIPlayerStatistics").AddComponent<UIPlayerStatistics>();
		statistics.root = new GameObject("StatisticsPanel");
		statistics.serverNameLabel = Label("ServerName", statistics.root);
		statistics.roundLabel = Label("RoundCount", statistics.root);
		statistics.playersLabel = Label("PlayerCount", statistics.root);
		statistics.parent = new GameObject("List");
		statistics.parent.transform.parent = statistics.root.transform;
		Button("Close", statistics.root, statistics.OnCloseStatistics);
		statistics.root.SetActive(false);
		// Row is a prefab, so its labels and Kick button become prefab children. The row is kept
		// as the template in statistics.element.
		GameObject row = Engine.Prefab("Row");
		UIPlayerStatisticsElement element = row.AddComponent<UIPlayerStatisticsElement>();
		element.nameLabel = Label("RowName", row);
		element.pingLabel = Label("RowPing", row);
		Button("Kick", row, element.OnKick);
		statistics.element = row;

		GameObject controls = new GameObject("Controls");
		qInputJoystick joystick = controls.AddComponent<qInputJoystick>();
		// The joystick's camera is a component on the Controls object itself.
		joystick.NGUICamera = controls.AddComponent<Camera>();
		joystick.Joy = Child("Joy", controls);
		joystick.Stick = Child("Stick", controls);
		controls.AddComponent<qInputRotation>();
		foreach(string name in new string[]{ "Fire", "Jump", "Pause" }){
			// Each button's nameButton matches its object name, so "click Fire" reaches the button
			// named Fire.
			Child(name, hud).AddComponent<qInputButton>().nameButton = name;
		}

		GameObject sound = new GameObject("SoundManager");
		qSoundManager soundManager = sound.AddComponent<qSoundManager>();
		GameObject soundObject = Engine.Prefab("SoundObject");
		soundObject.AddComponent<AudioSource>();
		soundObject.AddComponent<qSoundObject>();
		soundManager.soundObject = soundObject;
		soundManager.soundList.Add(new qSoundManager.SoundClass{ name = "Shot", clips = new AudioClip[]{ new AudioClip("shot", 1f) } });
		soundManager.soundList.Add(new qSoundManager.SoundClass{ name = "Music", clips = new AudioClip[]{ new AudioClip("music", 30f) } });

		GameObject round = new GameObject("RoundSystem");
		round.AddComponent<PhotonView>();
		RoundSystem roundSystem = round.AddComponent<RoundSystem>();
		roundSystem.playerColors = new Color[]{ new Color(1, 0, 0), new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0) };
		// Eight spawn points 4 units apart on x: Spawn3 sits at (12, 0, 0).
		roundSystem.spawns = new Transform[8];
		for(int i = 0; i < roundSystem.spawns.Length; i++){
			roundSystem.spawns[i] = Child("Spawn" + i, round).transform;
			roundSystem.spawns[i].position = new Vector3(i * 4, 0, 0);
		}
		// Three item spawn points in a row at z = 10, also 4 units apart.
		for(int i = 0; i < 3; i++){
			Transform spawnItem = Child("SpawnItem" + i, round).transform;
			spawnItem.position = new Vector3(i * 4, 0, 10);
			roundSystem.spawnItems.Add(spawnItem);
		}
		roundSystem.pickupPistol = Engine.Prefab("PickupPistol");
		roundSystem.pickupPistol.AddComponent<PickupPistol>();
		roundSystem.pickupItem = Engine.Prefab("PickupItem");
		roundSystem.pickupItem.AddComponent<PickupItem>();
		roundSystem.grave = Engine.Prefab("Grave");
		roundSystem.grave.AddComponent<GraveSystem>();
	}

	/// <summary>
	/// The Controller root is a prefab, so Player, Knife, Pistol and SpectatorCamera are built out
	/// of the scene too.
	/// </summary>
	static GameObject Controller(){
		GameObject controller = Engine.Prefab("Controller");
		ControllerSystem system = controller.AddComponent<ControllerSystem>();
		GameObject player = Child("Player", controller);
		system.playerController = player.AddComponent<PlayerController>();
		system.playerController.knife = Child("Knife", player);
		system.playerController.pistol = Child("Pistol", player);
		system.playerCamera = Child("SpectatorCamera", controller);
		system.playerCamera.AddComponent<Camera>();
		return controller;
	}

	/// <summary>
	/// With no parent the object is a new top-level scene object; with a parent it is attached
	/// after creation.
	/// </summary>
	static GameObject Child(string name, GameObject parent){
		// Children of a prefab stay out of the scene with it.
		GameObject g = parent != null && !Engine.objects.Contains(parent) ? Engine.Prefab(name) : new GameObject(name);
		if(parent != null){
			g.transform.parent = parent.transform;
		}
		return g;
	}

	static UILabel Label(string name, GameObject parent){
		return Child(name, parent).AddComponent<UILabel>();
	}

	/// <summary>A button: clicks reach the action through UIEventClick.</summary>
	static GameObject Button(string name, GameObject parent, UnityAction action){
		GameObject g = Child(name, parent);
		// onClick is given a fresh event before the listener is added to it.
		g.AddComponent<UIEventClick>().onClick = new UnityEvent();
		g.GetComponent<UIEventClick>().onClick.AddListener(action);
		return g;
	}

	static UIInput Input(string name, GameObject parent, UnityAction onSubmit){
		UIInput input = Child(name, parent).AddComponent<UIInput>();
		// Submitting the input, as the "submit" command does, calls onSubmit.
		input.onSubmit.AddListener(onSubmit);
		return input;
	}
}
