/*
 * Each test rebuilds the program through World.Game or World.Menu, drives it with text commands
 * and checks the shown labels, the saved prefs and the room state. The Teams helper stands in for
 * round play by setting teams and then asking the round system to re-check the players. Prefs, the
 * platform and the network state are static and shared, so one test's leftovers can reach the
 * next.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// The teams are matched to PhotonNetwork.playerList by position, so the first argument goes to
	/// the first listed player.
	/// </summary>
	static void Teams(params RoundSystem.Team[] teams){
		for(int i = 0; i < teams.Length; i++){
			PhotonCustomValue.SetTeam(PhotonNetwork.playerList[i], teams[i]);
		}
		// The check runs once after every team is set, so it never sees a half-updated list.
		RoundSystem.instance.PhotonCheckPlayers();
	}

	[Fact]
	public void RoundCheck_BothSidesPlayOnOneSideOrNobodyEndsIt(){
		World.Game();
		World.Run("join Bob", "join Carol", "wait 9");
		// With one murderer and one bystander alive the round goes on and no status label is
		// shown.
		Teams(RoundSystem.Team.Dead, RoundSystem.Team.Murder, RoundSystem.Team.Bystander);
		Assert.Null(World.Text("MainStatusLabel"));
		Teams(RoundSystem.Team.Dead, RoundSystem.Team.Murder, RoundSystem.Team.Dead);
		Assert.Equal("Murder win", World.Text("MainStatusLabel"));
		// Winners get 0 lost rounds and 10 XP; losers get 1 lost round and 3 XP.
		bool won = RoundSystem.instance.playerTeam == RoundSystem.Team.Murder;
		Assert.Equal(won ? 0 : 1, PlayerPrefs.GetInt("LostRounds"));
		Assert.Equal(won ? 10 : 3, PlayerPrefs.GetInt("XP"));
		World.Run("wait 7");
		Assert.Equal(2, PhotonCustomValue.GetRound(PhotonNetwork.room));
		Teams(RoundSystem.Team.Bystander, RoundSystem.Team.Dead, RoundSystem.Team.Dead);
		Assert.Equal("Bystanders won", World.Text("MainStatusLabel"));
		World.Run("wait 7");
		// When everyone is dead the round still goes to Murder.
		Teams(RoundSystem.Team.Dead, RoundSystem.Team.Dead, RoundSystem.Team.Dead);
		Assert.Equal("Murder win", World.Text("MainStatusLabel"));
	}

	[Fact]
	public void Chat_TheDeadAndTheLivingDoNotHearEachOther(){
		World.Game();
		World.Run("join Bob", "rpc Bob PhotonOnSendChat Bob: hi");
		// Bob counts as dead here, so a living player hears nothing.
		Assert.Equal("", World.Text("ChatLabel"));
		PhotonCustomValue.SetTeam(PhotonNetwork.player, RoundSystem.Team.Dead);
		World.Run("rpc Bob PhotonOnSendChat Bob: boo");
		Assert.Equal("*DEAD*Bob: boo", World.Text("ChatLabel"));
		PhotonCustomValue.SetTeam(PhotonNetwork.player, RoundSystem.Team.Bystander);
		World.Run("rpc Bob PhotonOnSendChat Bob: hey");
		Assert.Equal("*DEAD*Bob: boo", World.Text("ChatLabel"));
		PhotonCustomValue.SetTeam(PhotonServer.Remote("Bob"), RoundSystem.Team.Murder);
		World.Run("rpc Bob PhotonOnSendChat Bob: hey");
		// The newest line goes on top.
		Assert.Equal("Bob: hey\n*DEAD*Bob: boo", World.Text("ChatLabel"));
	}

	[Fact]
	public void PlayerName_ShortOrBlockedNamesAreReplacedOutsideTheEditorAndCancelKeepsTheOld(){
		World.Menu();
		string saved = PlayerPrefsSystem.GetPlayerName();
		World.Run("click Player Name", "type ab", "submit");
		Assert.Matches(@"^Player \d+$", World.Text("PopUpInput"));
		World.Run("type The ADMIN", "submit");
		Assert.Matches(@"^Player \d+$", World.Text("PopUpInput"));
		// In the editor the tags are stripped and the name is kept; the platform is put back
		// before the assert.
		Application.platform = RuntimePlatform.WindowsEditor;
		World.Run("type The [b]ADMIN[/b]", "submit");
		Application.platform = RuntimePlatform.LinuxPlayer;
		Assert.Equal("The ADMIN", World.Text("PopUpInput"));
		World.Run("click PopUpLeft");
		Assert.False(World.Shown("PopUpPanel"));
		Assert.Equal(saved, PlayerPrefsSystem.GetPlayerName());
	}

	[Fact]
	public void KeyMap_RebindingANameMovesItToTheNewKey(){
		World.Game();
		qInputSettings.SetKey("Chat", KeyCode.F);
		World.Run("press T");
		bool byOldKey = UICamera.inputHasFocus;
		World.Run("press F");
		// The key is restored before the asserts, so it is reset even if one of them fails.
		qInputSettings.SetKey("Chat", KeyCode.T);
		Assert.False(byOldKey);
		Assert.True(UICamera.inputHasFocus);
		// Rebinding moves the existing Chat entry rather than adding a second one.
		Assert.Single(World.Find<qInputSettings>().inputs, i => i.name == "Chat");
	}

	[Fact]
	public void Background_TwentySecondsAwayLeavesTheRoom(){
		World.Game();
		// Twenty-one seconds is past the twenty-second limit.
		World.Run("background", "wait 21");
		Assert.False(PhotonNetwork.inRoom);
		World.Run("foreground");
		Assert.Contains("[Create Room]", GUI.drawn);
	}
}
