using System;
using System.Linq;
using Facebook;
using ProtoSerializableClasses;
using UnityEngine;
using Xunit;

/// <summary>
/// The cooperative match against the game server stand-in: this player's game runs in the test (GameRun), the partner's
/// in a Host process of its own (SecondClient). The partner looks for a game first, so the server makes it the game
/// server.
/// </summary>
public class CooperativeTests : TwoPlayers
{
	const string Scene = "CooperativeScene";

	SecondClient partner;

	public CooperativeTests() : base("fb-c-")
	{
	}

	protected override SecondClient Other
	{
		get { return partner; }
	}

	/// <summary>
	/// The partner signs in on its Host and looks for a cooperative game from the map's cooperative panel; this player
	/// boots, signs in and does the same: both are paired in one game, load it, say they are ready and start it.
	/// </summary>
	void StartMatch()
	{
		partner = new SecondClient(settings, "fb-d-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		partner.SignInAndReturnToMap();
		// The panel takes a moment to come in before its battle button answers.
		Assert.True(partner.Click("cooperativeBtn"), partner.Tail);
		System.Threading.Thread.Sleep(600);
		Assert.True(partner.Click("battleBtn") && partner.WaitFor("FindCooperativeGame()", 5), partner.Tail);

		GameRun.Start();
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene" && RequestManager.CanDoRequest && FacebookManager.IsInitialized));
		Assert.True(FacebookManager.TryLogin("test"));
		Assert.True(GameRun.Until(() => RequestManager.IsLoggedIn));
		Assert.True(GameRun.Click("cooperativeBtn"));
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectsOfType<CooperativeMainInfoPanelControl>().Any(p => p.IsShow)));
		Assert.True(GameRun.Click("battleBtn"));
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == Scene && GameManager.CurrentState == GameStateEnum.Game), "this player's match starts\n" + partner.Tail);
		Assert.True(partner.WaitFor("Cooperative game started", 10), "the partner's match starts\n" + partner.Tail);
	}

	[Fact]
	public void TwoPlayersLookingForACooperativeGameJoinOneWithTheFirstAsItsGameServer()
	{
		StartMatch();

		Assert.NotNull(RequestManager.GameId);
		Assert.True(partner.Printed("Cooperative game " + RequestManager.GameId + ", game server: True"), partner.Tail);
		Assert.False(RequestManager.CooperativeSettings.IsGameServer);
		Assert.Single(RequestManager.CooperativeSettings.Allies);
		Assert.Empty(RequestManager.CooperativeSettings.Opponents);
		Assert.True(Handled("readyToStartGame", user) && Handled("readyToStartGame", partner.User));

		// The server's hero id is this player's hero's, and the hero is reported to the partner, whose ally it is there.
		Assert.True(GameRun.Until(() => Handled("mainHeroSpawned", user)));
		Assert.True(partner.WaitFor("Ally hero " + HeroManager.CurrentHero.PersonId + " appeared", 10), partner.Tail);
		// The partner's hero appears here as an ally.
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectsOfType<Ally>().Any(a => !a.IsDeath && a.PersonId != HeroManager.CurrentHero.PersonId)), partner.Tail);
	}

	[Fact]
	public void TheServersWaveFoughtAtAPlayersPaceIsWonByBothWithEachHeroAnAllyWithItsAbilitiesOnTheOtherSide()
	{
		StartMatch();

		Enemy enemy = null;
		Assert.True(GameRun.Until(() => (enemy = EnemyManager.Instance.EnemiesInGame.FirstOrDefault()) != null), "an enemy appears here");
		Assert.True(partner.WaitFor("Cooperative enemy " + enemy.PersonId + " appeared", 10), partner.Tail);
		// The game server is told the enemies' moves; this client plays them.
		Assert.True(enemy.IsClientControlled);

		// Each player's hero is an ally on the other side with its abilities at its levels (both new heroes of one kind).
		Hero hero = HeroManager.CurrentHero;
		Ally ally = null;
		Assert.True(GameRun.Until(() => (ally = UnityEngine.Object.FindObjectsOfType<Ally>().FirstOrDefault(a => a.PersonId != hero.PersonId)) != null), partner.Tail);
		Assert.Equal(hero.AbilityData, ally.Abilities.Select(a => a.Id + "=" + a.LevelData));
		Assert.True(partner.WaitFor("Ally hero " + hero.PersonId + " appeared with abilities: " + string.Join(", ", hero.AbilityData), 10), partner.Tail);

		// Each enemy's death here ends it on the partner's side; the last one wins the match for both, however long it took.
		// The game runs at a player's pace (a frame each 1/30 s), the hero holds its place, and the player taps the enemies
		// that attack it.
		GameRun.Pause = 1000 / GameRun.Second;
		Assert.True(GameRun.Fight(() => GameManager.IsGameOver, 60 * GameRun.Second, e => e.LastTarget == hero), "the match ends\n" + partner.Tail);
		Assert.Equal(GameResultEnum.Win, GameManager.ResultGame);
		Assert.True(partner.WaitFor("Result: Win", 10), partner.Tail);
		Assert.True(partner.Printed("Cooperative enemy " + enemy.PersonId + " died on the other side"), partner.Tail);

		// Each won panel's menu button leads back to the menu.
		Assert.True(GameRun.Click("menuBtn"));
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene"));
		Func<int> menus = () => partner.Lines.Count(l => l.Contains("StartLoading( Menu ) Level loaded"));
		int before = menus();
		Assert.True(partner.Click("menuBtn") && GameRun.Until(() => menus() > before), partner.Tail);
	}

	[Fact]
	public void AChatLineSaidByThePartnerIsKeptHere()
	{
		StartMatch();

		Assert.True(partner.Click("openMessagesBtn") && partner.Click("secondBtn"), partner.Tail);
		Assert.True(GameRun.Until(() => RequestManager.CooperativeSettings.Chat.Any(line => line.message == "Go! Go! Go!")), "the line reaches this player");
	}
}
