/*
 * Runs the game from the console. Start registers the scenes, loads "Menu" and runs one frame;
 * Main then echoes each input line, passes it to Run and prints Screen. Run turns a command into
 * one of four things: input held for a frame, a click, a server operation on a remote player, or a
 * pause message. It then lets 0.2 seconds pass before the screen is read. The background flag
 * decides whether Wait advances engine frames or only sleeps, and lastTouch carries finger
 * positions from one touch command to the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

/// <summary>
/// The start: does the engine's part. Builds the scenes, loads "Menu", then runs one command a line
/// from standard input and prints what the screen shows. The commands are listed in the README.
/// </summary>
public static class Program
{
	/// <summary>
	/// Set by "background" and cleared by "foreground". While it is set, Wait sleeps the thread
	/// instead of running frames, so the game sees no time pass.
	/// </summary>
	static bool background;
	/// <summary>
	/// The last position of each finger id, so a later touch with the same finger gets its
	/// deltaPosition.
	/// </summary>
	static Dictionary<int, Vector2> lastTouch = new Dictionary<int, Vector2>();

	public static void Main(){
		Start();
		Console.WriteLine(Screen());
		string line;
		while((line = Console.ReadLine()) != null && line.Trim() != "quit"){
			Console.WriteLine("> " + line);
			try{
				if(!Run(line)){
					Console.WriteLine("unknown command or target: " + line);
				}
			}
			catch(Exception e){
				// Reflection wraps errors thrown inside an invoked RPC method, so the inner
				// message is shown when there is one. A missing word, as in "press" with no key,
				// also ends up here.
				Console.WriteLine("bad command: " + (e.InnerException ?? e).Message);
			}
			Console.WriteLine(Screen());
		}
	}

	public static void Start(){
		Scenes.Register();
		Application.LoadLevel("Menu");
		Engine.Frame();
	}

	public static bool Run(string line){
		string[] w = line.Trim().Split(new char[]{ ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0){
			return true;
		}
		// The text after the first word keeps its inner spacing: "type hello  world" gives "hello
		// world".
		string rest = line.Trim().Substring(w[0].Length).Trim();
		bool done = true;
		switch(w[0]){
		case "click":
			done = Click(rest);
			break;
		case "type":
			UIInput input = Selected();
			if(input != null){
				input.value = rest;
			}
			else{
				GUI.typed = rest;
			}
			break;
		case "submit":
			done = Selected() != null;
			if(done){
				Selected().Submit();
			}
			break;
		case "press":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
			Input.keys.Add(key);
			Engine.Frame();
			Input.keys.Remove(key);
			break;
		case "touch":
			Touch(w);
			break;
		case "mouse":
			Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
			// The fourth word picks the button state: "down" holds Mouse0 and any other word
			// releases it, so "mouse 10 20 up" moves the pointer and lets go.
			if(w[3] == "down"){
				Input.keys.Add(KeyCode.Mouse0);
			}
			else{
				Input.keys.Remove(KeyCode.Mouse0);
			}
			break;
		case "wait":
			Wait(Number(w[1]));
			// Returns before the extra 0.2 seconds the other commands get, so "wait 1" lets
			// exactly one second pass.
			return true;
		case "create":
			done = PhotonServer.CreateRoom(PhotonServer.Remote(w[1]), w.Length > 2 ? w[2] : "Tibers", 16);
			break;
		case "join":
			// Without a room name, the first room on the server is joined. With no rooms the name
			// is null and the join fails.
			done = PhotonServer.JoinRoom(PhotonServer.Remote(w[1]), w.Length > 2 ? w[2] : PhotonServer.rooms.Select(r => r.name).FirstOrDefault());
			break;
		case "leave":
			PhotonServer.Disconnect(PhotonServer.Remote(w[1]));
			break;
		case "rpc":
			done = PhotonServer.Rpc(w[1], w[2], string.Join(" ", w.Skip(3)));
			break;
		case "background":
			background = true;
			Engine.Broadcast("OnApplicationPause", true);
			// Returns early with no settling time, since in the background Wait would only sleep.
			return true;
		case "foreground":
			background = false;
			Engine.Broadcast("OnApplicationPause", false);
			break;
		default:
			return false;
		}
		// Each command that reaches here gets 0.2 seconds of frames, so callbacks and timers
		// settle before the screen is printed. The result says whether the command found its
		// target.
		Wait(0.2f);
		return done;
	}

	/// <summary>
	/// In the background no frame runs: only the clock on the wall moves.
	/// </summary>
	public static void Wait(float seconds){
		if(background){
			Thread.Sleep((int)(seconds * 1000));
		}
		else{
			Engine.Wait(seconds);
		}
	}

	static float Number(string text){
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static UIInput Selected(){
		return UICamera.inputHasFocus ? UICamera.selectedObject.GetComponent<UIInput>() : null;
	}

	/// <summary>
	/// A GUI button by its text, else an active object by its name (a trailing number picks the
	/// Nth of that name): pressed for a frame, released and clicked, as the UI toolkit does.
	/// </summary>
	static bool Click(string name){
		if(GUI.drawn.Contains("[" + name + "]")){
			GUI.click = name;
			return true;
		}
		List<GameObject> found = Active().Where(g => g.name == name).ToList();
		int n = 1;
		int space = name.LastIndexOf(' ');
		// A trailing number is read only when the full name matches nothing: "click Row 2" looks
		// for active objects named "Row" and takes the second.
		if(found.Count == 0 && space > 0 && int.TryParse(name.Substring(space + 1), out n)){
			found = Active().Where(g => g.name == name.Substring(0, space)).ToList();
		}
		if(found.Count < n){
			return false;
		}
		GameObject target = found[n - 1];
		// Selecting first means a clicked input field has focus for later "type" and "submit"
		// commands.
		UICamera.selectedObject = target;
		target.SendMessage("OnPress", true);
		Engine.Frame();
		target.SendMessage("OnPress", false);
		target.SendMessage("OnClick");
		return true;
	}

	/// <summary>touch began|moved|stationary|ended X Y [finger]: one frame of one touch.</summary>
	static void Touch(string[] w){
		UnityEngine.Touch t = new UnityEngine.Touch();
		t.phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), w[1], true);
		t.position = new Vector2(Number(w[2]), Number(w[3]));
		t.fingerId = w.Length > 4 ? int.Parse(w[4]) : 0;
		Vector2 last;
		// A began touch, or a finger not seen before, has zero delta. Otherwise the delta is taken
		// from the last position: (100, 50) after (90, 50) gives (10, 0).
		if(t.phase != TouchPhase.Began && lastTouch.TryGetValue(t.fingerId, out last)){
			t.deltaPosition = new Vector2(t.position.x - last.x, t.position.y - last.y);
		}
		lastTouch[t.fingerId] = t.position;
		Input.touches.Add(t);
		Engine.Frame();
		// A touch lives for one frame; the next touch command adds a fresh one.
		Input.touches.Clear();
	}

	static IEnumerable<GameObject> Active(){
		return Engine.objects.Where(g => g.activeInHierarchy).ToList();
	}

	/// <summary>
	/// What the screen shows: the GUI controls, the labels, buttons and inputs, and the world's
	/// players, pickups and graves.
	/// </summary>
	public static string Screen(){
		List<string> lines = new List<string>();
		if(GUI.drawn.Count > 0){
			lines.Add("gui: " + string.Join("  ", GUI.drawn));
		}
		List<string> world = new List<string>();
		foreach(GameObject g in Active()){
			UILabel label = g.GetComponent<UILabel>();
			UIInput input = g.GetComponent<UIInput>();
			PlayerController player = g.GetComponent<PlayerController>();
			// The order of checks matters: a button with a label is printed once as "[name: text]"
			// and not again as a label.
			if(g.GetComponent<UIEventClick>() != null || g.GetComponent<qInputButton>() != null){
				lines.Add("[" + g.name + (label != null ? ": " + label.text : "") + "]");
			}
			else if(label != null && label.text != ""){
				lines.Add(g.name + ": " + label.text.Replace("\n", " | "));
			}
			else if(input != null){
				lines.Add(g.name + " <" + input.value + ">" + (input.isSelected ? " (typing)" : ""));
			}
			else if(player != null){
				// Every player object listed shows the team of the local ControllerSystem.
				world.Add("Player(" + ControllerSystem.instance.team + ", " + player.weapon + ", " + player.color + ") at " + g.transform.position);
			}
			else if(g.name == "SpectatorCamera" || g.name == "Joy" || g.name == "Stick" || g.GetComponent<PickupPistol>() != null || g.GetComponent<PickupItem>() != null){
				world.Add(g.name + " at " + g.transform.position);
			}
			else if(g.GetComponent<GraveSystem>() != null){
				world.Add("Grave of " + g.name + " at " + g.transform.position);
			}
		}
		if(world.Count > 0){
			lines.Add("world: " + string.Join("; ", world));
		}
		return string.Join("\n", lines) + "\n";
	}
}
