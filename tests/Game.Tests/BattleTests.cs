using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing an adventure stage in its level scene: the waves of the stage's pack walk their route to the altar, the
/// hero fights where the player taps, and the stage ends in a win (all waves done) or a loss (the altar destroyed).
/// </summary>
public class BattleTests
{
	const int Second = 30;

	/// <summary>
	/// A player past the tutorial (stages 1 to 4 of episode 1 won with three stars) plays the fifth stage: the start
	/// dialog comes first and its ok button starts the game. Winning it opens episode 2 (10 stars of episode 1 and a
	/// star on stage 5).
	/// </summary>
	static void PlayFifthStage()
	{
		string data = GameRun.Start("Level_001");
		GameRun.Frames(2);
		for (int stage = 1; stage <= 4; stage++)
			PlayersManager.Instance.SetStarsForStage("1_" + stage, new[] { true, true, true });
		AdventureModeManager.SelectedStage = AdventureModeManager.Instance.GetStageSettings(1, 5, StageType.Normal);
		PlayersManager.SaveProfile();
		PlayerPrefs.Save();

		GameRun.Start("Level_007", data);
		GameRun.Frames(2);
		Assert.Equal("1_5", AdventureModeManager.SelectedStage.Id);
		Assert.Null(HeroManager.CurrentHero);
		UIButton ok = (UIButton)typeof(DialogWindow).GetField("okButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.GetValue(UnityEngine.Object.FindObjectOfType<StartDialogWindow>());
		Assert.True(GameRun.Until(() => ok.collider.enabled, 60), "the start dialog shows");
		Host.Program.Click(ok.gameObject);
		Assert.True(GameRun.Until(() => HeroManager.CurrentHero != null, 30), "the hero spawns once the start dialog is closed");
	}

	static bool EpisodeTwoOpen
	{
		get { return AdventureModeManager.Instance.GetStageSettings(2, 1, StageType.Normal).ConditionUnlock.IsDone(); }
	}

	[Fact]
	public void StagePlayedToTheLastWaveIsWonWithStarsGoldAndTheNextStageUnlocked()
	{
		PlayFifthStage();
		int goldBefore = PlayersManager.Instance.Gold;
		Assert.False(EpisodeTwoOpen);

		Assert.True(GameRun.Fight(() => GameManager.IsGameOver, 200 * Second), "the stage ends");

		Assert.Equal(GameResultEnum.Win, GameManager.ResultGame);
		Assert.True(GameRun.Until(() => GameRun.Active("winPanel") != null, 10 * Second), "the win panel shows");
		Assert.Equal(0, WavesManager.Instance.UnusedEnemiesCount);
		RewardContainer reward = AdventureModeManager.Instance.CurrentReward;
		Assert.True(reward.stars[0]);
		Assert.Equal(reward.stars, PlayersManager.Instance.GetAdventureStars("1_5"));
		Assert.True(PlayersManager.Instance.Gold >= goldBefore + reward.awardGold, "the reward gold is credited on top of the gold for kills");
		Assert.True(EpisodeTwoOpen, "the next stage is unlocked");

		// Back on the map, the achievements panel has a row for each achievement; the gold one counts the stage's gold.
		int earned = PlayersManager.Instance.Gold - goldBefore;
		Assert.True(GameRun.Until(() => GameRun.Click("continueBtn"), 10 * Second));
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene" && UnityEngine.Object.FindObjectOfType<GlobalMapPanelControl>().IsShow, 30 * Second));
		Assert.True(GameRun.Click("achievementsBtn"));
		GameRun.Frames(10);
		Transform rows = GameRun.Active("achievementsPanel").transform.Find("grid");
		Assert.Equal(AchievementsManager.Instance.GetAchievements().Select(a => a.id), rows.Cast<Transform>().Select(t => t.name));
		Assert.Equal(earned + "/1000", rows.Find("ach_gold_1000/progressValueLbl").GetComponent<UILabel>().text);
	}

	[Fact]
	public void StageWhoseAltarFallsIsLostWithNothingUnlocked()
	{
		PlayFifthStage();
		// The player walks the hero away from the route, and the enemies reach the altar.
		for (int i = 0; i < 3; i++)
		{
			Host.Program.Touch(100f, 360f);
			GameRun.Frames(3 * Second);
		}

		Assert.True(GameRun.Until(() => GameManager.IsGameOver, 120 * Second), "the stage ends");

		Assert.Equal(GameResultEnum.Lose, GameManager.ResultGame);
		Assert.True(GameRun.Until(() => GameRun.Active("losePanel") != null, 4 * Second), "the lose panel shows");
		Assert.Null(GameRun.Active("winPanel"));
		Assert.Null(AdventureModeManager.Instance.CurrentReward);
		Assert.DoesNotContain(true, PlayersManager.Instance.GetAdventureStars("1_5"));
		Assert.False(EpisodeTwoOpen);
	}

	[Fact]
	public void DeadHeroRespawnsAfterTheTimerOrForRunesWhenThereAreEnough()
	{
		PlayFifthStage();
		Hero hero = HeroManager.CurrentHero;

		// The first death costs no runes and lasts 10 s (RespawnPreferences).
		hero.KillSelf();
		Assert.True(hero.IsDeath);
		GameRun.Frames(9 * Second);
		Assert.True(hero.IsDeath, "still dead before the timer ends");
		Assert.True(GameRun.Until(() => !hero.IsDeath, 2 * Second), "respawned when the timer ends");
		Assert.Equal(hero.MaxHealth, hero.Health);

		// The respawned hero follows the game's pause and resume again.
		var isPaused = typeof(GamePerson).GetField("isPaused", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Assert.True(GameRun.Click("pauseBtn"));
		Assert.True((bool)isPaused.GetValue(hero), "paused with the game");
		Assert.True(GameRun.Until(() => GameRun.Click("returnBtn")));
		Assert.False((bool)isPaused.GetValue(hero), "resumed with the game");

		// The second costs 5 runes: with fewer the rune button leaves the hero dead.
		Assert.True(PlayersManager.Instance.TryDebitRune(PlayersManager.Instance.Rune - 3, new ReasonChange(PlayersManager.Instance.Rune, 3 - PlayersManager.Instance.Rune)));
		hero.KillSelf();
		GameRun.Frames(Second);
		Assert.True(GameRun.Click("runeBtn"));
		Assert.True(hero.IsDeath, "too few runes, no respawn");
		Assert.Equal(3, PlayersManager.Instance.Rune);

		PlayersManager.Instance.CreditRune(4, new ReasonChange(3, 4));
		Assert.True(GameRun.Click("runeBtn"));
		Assert.False(hero.IsDeath, "respawned for runes at once");
		Assert.Equal(2, PlayersManager.Instance.Rune);
	}
}
