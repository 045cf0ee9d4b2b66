using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// Boots to the menu as a new start of the program in that data folder, and waits for the map's quest strip.
	/// </summary>
	static string Boot(string dataFolder = null)
	{
		dataFolder = GameRun.Start(null, dataFolder);
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene" && MenuManager.DoesInstanceExist()));
		GameRun.Frames(30);
		return dataFolder;
	}

	/// <summary>
	/// From the first start's login offer into the first stage, and the start of its game.
	/// </summary>
	static void StartFirstStage()
	{
		Assert.True(GameRun.Click("skipBtn"));
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName.StartsWith("Level_") && GameManager.DoesInstanceExist()));
		GameRun.Frames(10);
		StartGame();
	}

	/// <summary>
	/// The start of a game as the statistics managers receive it: GameManager.StartGame's OnStartGame, delivered to
	/// their handlers only, since the stage's own start (the hero's spawn) is not playable here yet.
	/// </summary>
	static void StartGame()
	{
		Delegate handlers = (Delegate)typeof(GameManager).GetField("OnStartGame", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		foreach (Delegate handler in handlers.GetInvocationList())
			if (handler.Target is DailyStatisticsManager || handler.Target is StarStatisticsManager)
				handler.DynamicInvoke();
	}

	/// <summary>
	/// Raises a static event of the level's sources as they do (a hero killed, the altar hit, a bottle used).
	/// </summary>
	static void Raise(Type type, string name, params object[] args)
	{
		Delegate handlers = (Delegate)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		if (handlers != null)
			handlers.DynamicInvoke(args);
	}

	static int Balance(PriceTypeEnum type)
	{
		return type == PriceTypeEnum.Gold ? PlayersManager.Instance.Gold : PlayersManager.Instance.Rune;
	}

	[Fact]
	public void ADailyQuestMetInAGameIsDoneAndItsRewardIsCreditedOnce()
	{
		string data = Boot();
		string id = DailyQuestsManager.CurrentQuestIds.Single();
		Assert.False(DailyQuestsManager.Instance.CurrentQuest(id).IsDone);

		// An adventure game with ten goblins killed and five abilities used meets each of the daily quests; it ends
		// as a stage is lost, when its altar is destroyed.
		StartFirstStage();
		for (int i = 0; i < 10; i++)
			DailyStatisticsManager.Instance.EnemyIsDead("Goblin");
		for (int i = 0; i < 5; i++)
			DailyStatisticsManager.Instance.HeroUseAbility();
		Raise(typeof(AltarHero), "OnAltarDestroyed", UnityEngine.Object.FindObjectOfType<AltarHero>());
		Assert.Equal(GameResultEnum.Lose, GameManager.ResultGame);
		Assert.Contains(id, DailyQuestsManager.DoneQuestIds);

		StandInPlayer.Quit();
		Boot(data);
		DailyQuest quest = DailyQuestsManager.Instance.CurrentQuest(id);
		Assert.True(quest.IsDone);
		int before = Balance(quest.AwardType);

		Assert.True(GameRun.Click("dailyTask1Btn"));
		GameRun.Frames(10);
		GameObject getAward = GameRun.Active("getAward");
		Host.Program.Click(getAward);
		GameRun.Frames(30);
		Host.Program.Click(getAward);
		GameRun.Frames(30);
		Assert.Equal(before + quest.Award, Balance(quest.AwardType));
		Assert.DoesNotContain(id, DailyQuestsManager.CurrentQuestIds);

		StandInPlayer.Quit();
		Boot(data);
		Assert.Equal(before + quest.Award, Balance(quest.AwardType));
		Assert.DoesNotContain(id, DailyQuestsManager.CurrentQuestIds);
	}

	[Fact]
	public void OneSwapADayAndANewDayGivesANewQuest()
	{
		string data = Boot();
		string first = DailyQuestsManager.CurrentQuestIds.Single();
		Assert.True(GameRun.Click("dailyTask1Btn"));
		GameRun.Frames(10);

		Assert.True(GameRun.Click("skipTask"));
		GameRun.Frames(30);
		string second = DailyQuestsManager.CurrentQuestIds.Single();
		Assert.NotEqual(first, second);
		Assert.True(GameRun.Active("dailyTaskItem1").GetComponent<DailyTaskItem>().IsInit);

		// The second swap of the day is refused: the quest leaves the pool instead.
		Assert.True(GameRun.Click("skipTask"));
		GameRun.Frames(30);
		Assert.Empty(DailyQuestsManager.CurrentQuestIds);

		StandInPlayer.Quit();
		Boot(data);
		Assert.Empty(DailyQuestsManager.CurrentQuestIds);

		// The next day, as the code reads it: the stored days of the last top-up and swap are yesterday.
		PlayerPrefs.SetInt("lastGetNewQuestDay", DateTime.Now.DayOfYear - 1);
		PlayerPrefs.SetInt("lastReplaceQuestDay", DateTime.Now.DayOfYear - 1);
		PlayerPrefs.Save();
		StandInPlayer.Quit();
		Boot(data);
		string fresh = DailyQuestsManager.CurrentQuestIds.Single();
		Assert.True(GameRun.Click("dailyTask1Btn"));
		GameRun.Frames(10);
		Assert.True(GameRun.Click("skipTask"));
		GameRun.Frames(30);
		Assert.NotEqual(fresh, DailyQuestsManager.CurrentQuestIds.Single());
	}

	[Fact]
	public void EachStarConditionIsEarnedOrLostByWhatHappenedInTheStage()
	{
		Boot();
		StartFirstStage();
		StarQuest first = StarQuestsManager.Instance.GetByQuestBy("star_quest_1");
		StarQuest second = StarQuestsManager.Instance.GetByQuestBy("star_quest_2");
		StarQuest third = StarQuestsManager.Instance.GetByQuestBy("star_quest_3");
		bool warrior = (SelectHeroManager.SelectedCharacterClassType & CharacterClassEnum.Warrior) != 0;

		// A clean win, as the last wave's end wins the stage: nobody died, the altar untouched, no bottle, no ability.
		Raise(typeof(WavesManager), "OnWavePackEnd");
		Assert.Equal(GameResultEnum.Win, GameManager.ResultGame);
		Assert.Equal(new[] { true, true, true }, first.StarGetted);
		Assert.Equal(new[] { true, true, true }, second.StarGetted);
		Assert.Equal(new[] { warrior, false, true }, third.StarGetted);
		Assert.Equal(first.StarGetted, AdventureModeManager.Instance.CurrentReward.stars);

		// A lost game where all went wrong: the hero died, the altar was hit, a bottle and three abilities were used.
		StartGame();
		Raise(typeof(HeroManager), "OnHeroKilled", HeroManager.CurrentHero);
		Raise(typeof(AltarHero), "OnAltarHitted", UnityEngine.Object.FindObjectOfType<AltarHero>(), 50f);
		Raise(typeof(ThingBottle), "OnUseThingBottle", new object[] { null });
		for (int i = 0; i < 3; i++)
			Raise(typeof(AbilitiesManager), "OnAbilityActivated", null, HeroManager.CurrentHero);
		Raise(typeof(AltarHero), "OnAltarDestroyed", UnityEngine.Object.FindObjectOfType<AltarHero>());
		Assert.Equal(new[] { false, false, false }, first.StarGetted);
		Assert.Equal(new[] { false, false, false }, second.StarGetted);
		Assert.Equal(new[] { warrior, true, false }, third.StarGetted);
	}

	[Fact]
	public void AnAchievementCounterCountsGainsUpToItsTargetAndIsKept()
	{
		string data = Boot();
		AchievementEarningGold achievement = AchievementsManager.Instance.GetAchievementById<AchievementEarningGold>("ach_gold_1000");
		int start = AchievementsManager.GoldForAllTime;
		Assert.Equal(0, start);

		PlayersManager.Instance.CreditGold(600, new ReasonChange(PlayersManager.Instance.Gold, 600));
		Assert.True(PlayersManager.Instance.TryDebitGold(500, new ReasonChange(PlayersManager.Instance.Gold, -500)));
		Assert.Equal(600, AchievementsManager.GoldForAllTime);
		Assert.Equal(600, achievement.CurrentValue);

		PlayersManager.Instance.CreditGold(700, new ReasonChange(PlayersManager.Instance.Gold, 700));
		Assert.Equal(1300, AchievementsManager.GoldForAllTime);
		Assert.Equal(achievement.TargetValue, achievement.CurrentValue);

		// In a stage a kill is counted once, by the level's own manager.
		StartFirstStage();
		Delegate killed = (Delegate)typeof(EnemyManager).GetField("OnEnemyKilled", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		foreach (Delegate handler in killed.GetInvocationList())
			if (handler.Target is AchievementsManager)
				handler.DynamicInvoke(new object[] { null });
		Assert.Equal(1, AchievementsManager.EnemiesKilled);

		StandInPlayer.Quit();
		Boot(data);
		Assert.Equal(1300, AchievementsManager.GoldForAllTime);
		Assert.Equal(1, AchievementsManager.EnemiesKilled);
	}

	[Fact]
	public void TheLeaderboardTabsFillTheirRowsByPoints()
	{
		Boot();
		Assert.True(GameRun.Click("leaderboardBtn"));
		GameRun.Frames(10);
		LeaderboardPanelControl panel = GameRun.Active("leaderboardPanel").GetComponent<LeaderboardPanelControl>();
		Assert.True(panel.IsVisible);

		foreach (string tab in new[] { "leagueTab", "localTab", "friendsTab" })
		{
			Transform rows = GameRun.Active(tab).transform.Find("scrollList/rows");
			var items = rows.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
			Assert.Equal(30, items.Count);
			Assert.Equal(3, items.Count(t => t.GetComponent<LeaderboardScrollTopItem>() != null));
			int[] points = items.Select(t => int.Parse(t.Find("points").GetComponent<UILabel>().text)).ToArray();
			Assert.Equal(points.OrderByDescending(p => p), points);
			Assert.Equal(Enumerable.Range(1, 30).Select(n => n + "."), items.Select(t => t.Find("number").GetComponent<UILabel>().text));
		}

		Assert.True(GameRun.Click("localTabBtn"));
		Assert.True(GameRun.Click("backBtn"));
		GameRun.Frames(10);
		Assert.False(panel.IsVisible);
	}
}
