// Stand-in for the networking library (Photon) and, in this process, its game server. The game
// server is not rebuilt: PhotonServer holds the rooms and players. This program is the one local
// client; the host adds remote players, who run no code but may send an RPC. No address is dialled.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class RPC : Attribute
{
}

public enum PhotonTargets{ All }

public class PhotonPlayer
{
	public string name;
	public int ID;
	public Hashtable customProperties = new Hashtable();

	public void SetCustomProperties(Hashtable properties){
		Merge(customProperties, properties);
	}

	/// <summary>New values replace old ones of the same key; the other keys stay.</summary>
	internal static void Merge(Hashtable into, Hashtable properties){
		foreach(DictionaryEntry e in properties){
			into[e.Key] = e.Value;
		}
	}

	public override string ToString(){
		return name;
	}
}

public class Room
{
	public string name;
	public int maxPlayers;
	public Hashtable customProperties = new Hashtable();
	/// <summary>In the order they came in: the first is the master client.</summary>
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();

	public int playerCount { get{ return players.Count; } }

	public void SetCustomProperties(Hashtable properties){
		PhotonPlayer.Merge(customProperties, properties);
	}
}

public struct PhotonMessageInfo
{
	public PhotonPlayer sender;
	public double timestamp;
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public void RPC(string methodName, PhotonTargets target, params object[] parameters){
		Run(methodName, PhotonNetwork.player, parameters);
	}

	/// <summary>Runs here only when the target is the local player: remote players run no code.</summary>
	public void RPC(string methodName, PhotonPlayer target, params object[] parameters){
		if(target == PhotonNetwork.player){
			Run(methodName, PhotonNetwork.player, parameters);
		}
	}

	internal static MethodInfo Find(UnityEngine.MonoBehaviour script, string methodName){
		return script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == methodName && m.GetCustomAttribute<global::RPC>() != null);
	}

	internal void Run(string methodName, PhotonPlayer sender, object[] parameters){
		foreach(UnityEngine.MonoBehaviour script in PhotonServer.Scripts(gameObject)){
			MethodInfo m = Find(script, methodName);
			if(m == null){
				continue;
			}
			ParameterInfo[] p = m.GetParameters();
			object[] args = new object[p.Length];
			for(int i = 0; i < p.Length; i++){
				if(p[i].ParameterType == typeof(PhotonMessageInfo)){
					args[i] = new PhotonMessageInfo{ sender = sender, timestamp = PhotonNetwork.time };
				}
				else{
					args[i] = i < parameters.Length ? parameters[i] : p[i].DefaultValue;
				}
			}
			m.Invoke(script, args);
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get{ return GetComponent<PhotonView>(); } }
	}
}

public class NetworkingPeer
{
	/// <summary>The server is in this process: every operation has reached it already.</summary>
	public void SendOutgoingCommands(){
	}
}

public static class PhotonNetwork
{
	public static bool automaticallySyncScene;
	public static bool isMessageQueueRunning = true;
	public static bool connected;
	public static PhotonPlayer player = new PhotonPlayer();
	public static Room room;
	public static NetworkingPeer networkingPeer = new NetworkingPeer();

	public static string playerName { get{ return player.name; } set{ player.name = value; } }
	public static bool inRoom { get{ return room != null; } }
	public static PhotonPlayer[] playerList { get{ lock(PhotonServer.sync){ return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } } }
	public static PhotonPlayer masterClient { get{ lock(PhotonServer.sync){ return room == null ? null : room.players[0]; } } }
	public static bool isMasterClient { get{ return masterClient == player; } }
	/// <summary>The server's clock follows the engine's frame clock.</summary>
	public static double time { get{ return Time.time; } }
	public static int countOfRooms { get{ return PhotonServer.rooms.Count; } }
	public static int countOfPlayers { get{ return PhotonServer.players.Count; } }

	public static bool ConnectUsingSettings(string gameVersion){
		if(!connected){
			PhotonServer.Connect(player);
			connected = true;
		}
		return true;
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers){
		return PhotonServer.CreateRoom(player, roomName, maxPlayers);
	}

	public static bool JoinRoom(string roomName){
		return PhotonServer.JoinRoom(player, roomName);
	}

	public static bool LeaveRoom(){
		PhotonServer.Leave(player);
		return true;
	}

	/// <summary>The master client drops a player from the server.</summary>
	public static void CloseConnection(PhotonPlayer kickPlayer){
		if(isMasterClient){
			PhotonServer.Disconnect(kickPlayer);
		}
	}

	/// <summary>The server is in this process: there is no round trip to time.</summary>
	public static int GetPing(){
		return 0;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group){
		return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
	}
}

/// <summary>
/// The in-process game server: rooms and connected players. What reaches the local client comes
/// back as callbacks to the scene's scripts at the start of the next frame.
/// </summary>
public static class PhotonServer
{
	internal static object sync = new object();
	public static List<Room> rooms = new List<Room>();
	public static List<PhotonPlayer> players = new List<PhotonPlayer>();
	static List<KeyValuePair<string, object[]>> callbacks = new List<KeyValuePair<string, object[]>>();
	static int lastID;

	static PhotonServer(){
		Engine.beforeFrame += Dispatch;
	}

	static void Dispatch(){
		KeyValuePair<string, object[]>[] calls;
		lock(sync){
			calls = callbacks.ToArray();
			callbacks.Clear();
		}
		foreach(KeyValuePair<string, object[]> c in calls){
			Engine.Broadcast(c.Key, c.Value);
		}
	}

	static void Callback(string name, params object[] args){
		callbacks.Add(new KeyValuePair<string, object[]>(name, args));
	}

	public static PhotonPlayer Connect(PhotonPlayer p){
		lock(sync){
			if(!players.Contains(p)){
				p.ID = ++lastID;
				players.Add(p);
			}
			return p;
		}
	}

	/// <summary>A remote player by name, connected on first use.</summary>
	public static PhotonPlayer Remote(string name){
		lock(sync){
			return players.FirstOrDefault(p => p.name == name && p != PhotonNetwork.player) ?? Connect(new PhotonPlayer{ name = name });
		}
	}

	public static bool CreateRoom(PhotonPlayer p, string roomName, int maxPlayers){
		lock(sync){
			if(rooms.Any(r => r.name == roomName)){
				Debug.LogWarning("Create room failed: '" + roomName + "' exists");
				return false;
			}
			rooms.Add(new Room{ name = roomName, maxPlayers = maxPlayers });
		}
		return JoinRoom(p, roomName);
	}

	public static bool JoinRoom(PhotonPlayer p, string roomName){
		lock(sync){
			Room room = rooms.FirstOrDefault(r => r.name == roomName);
			if(room == null || room.playerCount >= room.maxPlayers || InRoom(p) != null){
				Debug.LogWarning("Join room failed: '" + roomName + "'");
				return false;
			}
			room.players.Add(p);
			if(p == PhotonNetwork.player){
				PhotonNetwork.room = room;
				Callback("OnJoinedRoom");
			}
			else if(room == PhotonNetwork.room){
				Callback("OnPhotonPlayerConnected", p);
			}
			return true;
		}
	}

	public static void Leave(PhotonPlayer p){
		lock(sync){
			Room room = InRoom(p);
			if(room == null){
				return;
			}
			PhotonPlayer master = room.players[0];
			room.players.Remove(p);
			if(room.playerCount == 0){
				rooms.Remove(room);
			}
			if(p == PhotonNetwork.player){
				PhotonNetwork.room = null;
				Callback("OnLeftRoom");
				return;
			}
			if(room == PhotonNetwork.room){
				Callback("OnPhotonPlayerDisconnected", p);
				if(p == master){
					Callback("OnMasterClientSwitched", room.players[0]);
				}
			}
		}
	}

	public static void Disconnect(PhotonPlayer p){
		lock(sync){
			Leave(p);
			players.Remove(p);
			if(p == PhotonNetwork.player){
				PhotonNetwork.connected = false;
			}
		}
	}

	static Room InRoom(PhotonPlayer p){
		return rooms.FirstOrDefault(r => r.players.Contains(p));
	}

	/// <summary>
	/// A remote player in the local room calls an [RPC] method on the scene's PhotonView. The text
	/// is split at spaces into the method's parameters, the last taking the rest, and parsed to
	/// their types (a Vector3 as x,y,z).
	/// </summary>
	public static bool Rpc(string senderName, string methodName, string text){
		PhotonPlayer sender = Remote(senderName);
		if(PhotonNetwork.room == null || !PhotonNetwork.room.players.Contains(sender)){
			return false;
		}
		foreach(GameObject g in Engine.objects.ToArray()){
			PhotonView view = g.GetComponent<PhotonView>();
			MethodInfo m = view == null ? null : Scripts(g).Select(s => PhotonView.Find(s, methodName)).FirstOrDefault(x => x != null);
			if(m != null){
				ParameterInfo[] p = m.GetParameters().Where(x => x.ParameterType != typeof(PhotonMessageInfo)).ToArray();
				string[] args = text.Split(new char[]{ ' ' }, Math.Max(p.Length, 1), StringSplitOptions.RemoveEmptyEntries);
				object[] values = new object[Math.Min(p.Length, args.Length)];
				for(int i = 0; i < values.Length; i++){
					values[i] = Parse(args[i], p[i].ParameterType);
				}
				view.Run(methodName, sender, values);
				return true;
			}
		}
		return false;
	}

	internal static UnityEngine.MonoBehaviour[] Scripts(GameObject g){
		return g.components.OfType<UnityEngine.MonoBehaviour>().ToArray();
	}

	static object Parse(string text, Type type){
		if(type == typeof(Vector3)){
			float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			return new Vector3(v[0], v[1], v[2]);
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>Drops every room and player, the local player's connection too.</summary>
	public static void Reset(){
		lock(sync){
			rooms.Clear();
			players.Clear();
			callbacks.Clear();
			PhotonNetwork.player.customProperties.Clear();
			PhotonNetwork.room = null;
			PhotonNetwork.connected = false;
		}
	}
}
