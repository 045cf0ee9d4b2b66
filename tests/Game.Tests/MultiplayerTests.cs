using System;
using System.Linq;
using Facebook;
using ProtoSerializableClasses;
using UnityEngine;
using Xunit;

/// <summary>
/// The 1v1 match against the game server stand-in: the first player's game runs in the test (GameRun), the second's
/// in a Host process of its own (SecondClient), both signed in to Facebook as users of their own.
/// </summary>
public class MultiplayerTests : TwoPlayers
{
	SecondClient opponent;

	public MultiplayerTests() : base("fb-a-")
	{
	}

	protected override SecondClient Other
	{
		get { return opponent; }
	}

	#region Playing

	/// <summary>
	/// Boots this player's game on the map, connected to the server.
	/// </summary>
	static void Boot()
	{
		GameRun.StartInMenu();
		Assert.True(GameRun.Until(() => RequestManager.CanDoRequest && FacebookManager.IsInitialized));
		// The map's buttons answer once the map has faded in.
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectsOfType<GlobalMapPanelControl>().Any(p => p.IsShow)));
	}

	void SignIn()
	{
		Assert.True(FacebookManager.TryLogin("test"));
		Assert.True(GameRun.Until(() => RequestManager.IsLoggedIn && server.Sockets.Profile(user) != null));
	}

	/// <summary>
	/// The opponent signs in on its Host and looks for a match; this player signs in, opens the multiplayer panel and
	/// looks for one too: both are paired, load the match, count down and start.
	/// </summary>
	void StartMatch()
	{
		opponent = new SecondClient(settings, "fb-b-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		opponent.SignInAndReturnToMap();
		Boot();
		SignIn();
		// The multiplayer panel's buttons answer once it has faded in: the player taps again until the search begins.
		Assert.True(opponent.Click("multiplayerBtn"), opponent.Tail);
		for (int i = 0; i < 10 && !opponent.Printed("Find game"); i++)
			opponent.Click("battleBtn");
		Assert.True(opponent.WaitFor("Find game"), opponent.Tail);

		OpenMultiplayerPanel();
		Assert.True(GameRun.Click("battleBtn"));
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == MultiplayerScene && GameManager.CurrentState == GameStateEnum.Game), "this player's match starts: " + StandInPlayer.SceneName + " " + RequestManager.GameId + " " + string.Join(", ", server.Sockets.Handled()) + "\n" + opponent.Tail);
		Assert.True(GameRun.Until(() => opponent.Printed("Game started")), "the opponent's match starts");
	}

	const string MultiplayerScene = "MultiplayerScene";

	static bool MultiplayerPanelShown()
	{
		return UnityEngine.Object.FindObjectsOfType<MultiplayerMainInfoPanelControl>().Any(p => p.IsShow);
	}

	/// <summary>
	/// The map's multiplayer button opens the multiplayer panel (it takes a few frames to fade in).
	/// </summary>
	static void OpenMultiplayerPanel()
	{
		Assert.True(GameRun.Click("multiplayerBtn"));
		Assert.True(GameRun.Until(MultiplayerPanelShown));
	}

	/// <summary>
	/// Holds the finger on the button for a few frames, then lifts it (a tap, not a long press).
	/// </summary>
	static void Press(string name)
	{
		GameObject button = GameRun.Active(name);
		Assert.NotNull(button);
		UICamera.Notify(button, "OnPress", true);
		GameRun.Frames(3);
		UICamera.Notify(button, "OnPress", false);
		GameRun.Frames(2);
	}

	#endregion

	[Fact]
	public void TwoPlayersLookingForAMatchArePairedInOneGameAndStartItSeeingEachOther()
	{
		StartMatch();

		// Each said it was ready for the game id it was given, which the server starts only for the players of that game.
		Assert.NotNull(RequestManager.GameId);
		Assert.True(Handled("readyToStartGame", user) && Handled("readyToStartGame", opponent.User));
		Assert.Equal(HeroType.Lion, RequestManager.MultiplayerSettings.OpponentHeroType);
		// A new player's rank and wins are zero, which are not sent: they arrive as zero.
		Assert.Equal(0, RequestManager.MultiplayerSettings.OpponentRank);
		Assert.Equal(0, RequestManager.MultiplayerSettings.OpponentWinnedGameCount);

		// This player's hero and altar appear in the opponent's game, and the opponent's here.
		Assert.True(GameRun.Until(() => opponent.Printed("Opponent Hero")), "the opponent sees this player's hero");
		Assert.True(GameRun.Until(() => opponent.Printed("Opponent Altar")), "the opponent sees this player's altar");
		UILabel opponentLevel = UnityEngine.Object.FindObjectOfType<OpponentIconHUDcontrol>().transform.Find("levelLbl").GetComponent<UILabel>();
		Assert.True(GameRun.Until(() => opponentLevel.text == "1"), "the opponent's hero shows here");
	}

	[Fact]
	public void ATroubleSentByOnePlayerRunsInTheOthersGame()
	{
		StartMatch();

		// The opponent sends the first trouble of its panel: it runs here, and an enemy that spawns here after it has its
		// max health raised by the trouble's coefficient.
		Assert.True(opponent.Click("troublesBtn") && opponent.Click("problemBtn1"));
		WaveHealthTrouble trouble = TroublesManager.Instance.GetTroubleById<WaveHealthTrouble>("wave_health");
		Assert.True(GameRun.Until(() => trouble.UseCount == 1), "the opponent's trouble runs here");
		Enemy spawned = null;
		WavesManager.OnSpawnEnemy += (wave, enemy) => spawned = (Enemy)enemy;
		Assert.True(GameRun.Until(() => spawned != null), "an enemy spawns here");
		int baseHealth = spawned.GetComponentInChildren<CharacterClass>().MaxHealth;
		Assert.Equal(baseHealth + (int)(baseHealth * trouble.HealthCoef + 0.5f), spawned.MaxHealth);

		// This player uses an ability: its trouble runs in the opponent's game.
		MultiplayerAbilityBase creation = MultiplayerModeManager.Instance.GetAbilityBy("creation");
		Assert.True(GameRun.Until(() => creation.EnoughMana));
		Press("creationBtn");
		Assert.True(creation.IsActive);
		Assert.True(GameRun.Until(() => opponent.Printed("Trouble creation from the opponent runs")), "this player's trouble runs in the opponent's game");
	}

	[Fact]
	public void ADestroyedBaseLosesTheMatchTheOtherWinsAndBothProfilesKeepTheResult()
	{
		StartMatch();
		string other = opponent.User;

		// An enemy hits this player's base: the HUD's bar of its base falls.
		AltarHero altar = UnityEngine.Object.FindObjectOfType<AltarHero>();
		Enemy enemy = null;
		WavesManager.OnSpawnEnemy += (wave, spawned) => enemy = (Enemy)spawned;
		Assert.True(GameRun.Until(() => enemy != null), "an enemy spawns here");
		AttackManager.Instance.Hit(enemy, altar, DamageTypeEnum.Physics, altar.MaxHealth / 2f);
		UIProgressBar bar = GameRun.Active("myAltarHeroesHealthPrg").GetComponent<UIProgressBar>();
		Assert.True(GameRun.Until(() => bar.value < 1f && bar.value == altar.Health / (float)altar.MaxHealth), "the base's bar shows its health");

		altar.KillSelf();
		Assert.True(GameRun.Until(() => GameManager.IsGameOver), "the match ends here");
		Assert.Equal(GameResultEnum.Lose, GameManager.ResultGame);
		// The loser sees the defeat panel, not the winner's rank.
		Assert.True(GameRun.Until(() => GameRun.Active("losePanel") != null && GameRun.Active("cancelBtn") != null));
		Assert.Null(GameRun.Active("rankLbl"));
		Assert.True(GameRun.Until(() => opponent.Printed("You are WIN!")), "the opponent wins");

		Assert.Equal(1, PlayersManager.Instance.MultiplayerModeGamesLosses);
		Assert.True(GameRun.Until(() => server.Sockets.Profile(user).multiplayerModeGamesLosses == 1), "this player's profile keeps the loss");
		Assert.True(GameRun.Until(() => server.Sockets.Profile(other).multiplayerModeGamesWinned == 1), "the opponent's profile keeps the win");
	}

	[Fact]
	public void APlayerWhoLeavesLosesAndTheOtherWinsWithItsNewRankShown()
	{
		StartMatch();

		Assert.True(opponent.Click("pauseBtn") && opponent.Click("giveUpBtn"));
		Assert.True(GameRun.Until(() => GameManager.IsGameOver), "the match ends here");
		Assert.Equal(GameResultEnum.Win, GameManager.ResultGame);
		Assert.Equal(1, MultiplayerModeManager.Instance.EndGameResult.currentMultiplayerRank);
		Assert.True(GameRun.Until(() => PlayersManager.MultiplayerRank == 1));
		Assert.Equal("1", GameRun.Active("rankLbl").GetComponent<UILabel>().text);
		Assert.Equal(1, PlayersManager.Instance.MultiplayerModeGamesWinned);

		// The one who left has ended its game: it is not told a result again.
		Assert.True(GameRun.Until(() => opponent.Printed("Result: Leave")));
		Assert.True(GameRun.Until(() => server.Sockets.Profile(user).multiplayerModeGamesWinned == 1));
		Assert.False(opponent.Printed("You are LOSE!"));
	}

	[Fact]
	public void ASearchCancelledBeforeAPartnerIsFoundIsDroppedAndThePanelComesBack()
	{
		Boot();
		SignIn();
		OpenMultiplayerPanel();
		Assert.True(GameRun.Click("battleBtn"));
		Assert.True(GameRun.Until(() => Handled("fastStartMultiplayerGame", user)));
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectOfType<MultiplayerTimerPanelControl>().IsShow));

		Assert.True(GameRun.Click("cancelBtn"));
		Assert.True(GameRun.Until(() => Handled("cancelFastStartMultiplayerGame", user)));
		Assert.True(GameRun.Until(() => MultiplayerPanelShown()));
		Assert.Null(RequestManager.GameId);
	}

	[Fact]
	public void WithoutASignInTheMultiplayerButtonAsksForOneAndOpensThePanelAfterIt()
	{
		Boot();
		Assert.True(GameRun.Click("multiplayerBtn"));
		NeedLoginFBControl login = UnityEngine.Object.FindObjectsOfType<NeedLoginFBControl>().FirstOrDefault(p => p.gameObject.activeInHierarchy);
		Assert.NotNull(login);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<MultiplayerMainInfoPanelControl>(), p => p.gameObject.activeInHierarchy && p.IsShow);

		Assert.True(GameRun.Until(() => login.IsShow));
		Host.Program.Click(login.transform.Find("loginToFbBtn").gameObject);
		Assert.True(GameRun.Until(() => RequestManager.IsLoggedIn));
		Assert.True(GameRun.Until(() => MultiplayerPanelShown()));

		// The sign-in request is not a screen to go back to: the panel's back button goes back to the map.
		MultiplayerMainInfoPanelControl panel = UnityEngine.Object.FindObjectsOfType<MultiplayerMainInfoPanelControl>().First(p => p.IsShow);
		Host.Program.Click(panel.transform.Find("backBtn").gameObject);
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectOfType<GlobalMapPanelControl>().IsShow));
		Assert.Equal(MenuStateEnum.GlobalMap, MenuManager.CurrentState);
	}
}
