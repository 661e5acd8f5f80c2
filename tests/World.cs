using UnityEngine;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program afresh as example/ does, runs its commands and reads what it shows.
/// </summary>
static class World
{
	public static void Menu(){
		PlayerPrefs.DeleteAll();
		PhotonServer.Reset();
		Program.Start();
	}

	/// <summary>Creates the room from the menu: this player is the master client in "Game".</summary>
	public static void Game(){
		Menu();
		Run("click Create Room");
	}

	public static void Run(params string[] lines){
		foreach(string line in lines){
			Assert.True(Program.Run(line), line);
		}
	}

	public static T Find<T>() where T : class{
		return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	public static bool Shown(string name){
		return Engine.objects.Any(g => g.name == name && g.activeInHierarchy);
	}

	/// <summary>The text of a shown label or input of that name; null when none is shown.</summary>
	public static string Text(string name){
		GameObject g = Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		return g == null ? null : g.GetComponent<UILabel>() != null ? g.GetComponent<UILabel>().text : g.GetComponent<UIInput>().value;
	}

	public static RoundSystem.Team Team(PhotonPlayer player){
		return PhotonCustomValue.GetTeam(player);
	}

	public static string Name(){
		return PhotonNetwork.playerName;
	}
}
