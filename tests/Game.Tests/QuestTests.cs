using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests
{
	/// <summary>
	/// Boots to the menu as a new start of the program in that data folder, and waits for the map's quest strip.
	/// </summary>
	static string Boot(string dataFolder = null)
	{
		dataFolder = GameRun.StartInMenu(dataFolder);
		GameRun.Frames(30);
		return dataFolder;
	}

	/// <summary>
	/// Boots once to make a data folder, stores the day's quests (ids joined by '|') in it and boots again with them.
	/// </summary>
	static string BootWithQuests(string quests)
	{
		string data = Boot();
		PlayerPrefs.SetString("currentQuests", quests);
		PlayerPrefs.Save();
		StandInPlayer.Quit();
		return Boot(data);
	}

	/// <summary>
	/// The fifth stage, started from the map, fought to its end: a clean win (nobody dies, the altar is untouched, no
	/// bottle or ability is used).
	/// </summary>
	static void WinFifthStage()
	{
		GameRun.PlayFromMap("1_5");
		Assert.True(GameRun.Fight(() => GameManager.IsGameOver, 200 * GameRun.Second), "the stage ends");
		Assert.Equal(GameResultEnum.Win, GameManager.ResultGame);
	}

	/// <summary>
	/// The stars the level's star quest of that id gives for the game played.
	/// </summary>
	static bool[] Stars(string quest)
	{
		return StarQuestsManager.Instance.GetByQuestBy(quest).StarGetted;
	}

	static void BackToMap()
	{
		Assert.True(GameRun.Until(() => GameRun.Click("continueBtn"), 10 * GameRun.Second));
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene" && UnityEngine.Object.FindObjectOfType<GlobalMapPanelControl>().IsShow, 30 * GameRun.Second));
	}

	static int Balance(PriceTypeEnum type)
	{
		return type == PriceTypeEnum.Gold ? PlayersManager.Instance.Gold : PlayersManager.Instance.Rune;
	}

	[Fact]
	public void DailyQuestsMetByPlayAreDoneAndTheirRewardsAreCreditedOnce()
	{
		// The stored pool holds the adventure game quest and the gold spending one (a new day's dice draw one of the ten).
		string data = BootWithQuests("daily_play_adventure|daily_spend_gold");
		DailyQuest game = DailyQuestsManager.Instance.CurrentQuest("daily_play_adventure");
		DailyQuest spend = DailyQuestsManager.Instance.CurrentQuest("daily_spend_gold");
		Assert.False(game.IsDone || spend.IsDone);

		// A weapon bought in the shop spends the gold; the game quest is met as the game ends.
		ShopTests.OpenShop();
		ShopTests.TapBuy("weapon_1");
		Assert.True(spend.IsDone);
		Assert.True(GameRun.Click("backBtn"));
		GameRun.Frames(30);
		WinFifthStage();
		Assert.Equal(new[] { game.Id, spend.Id }, DailyQuestsManager.DoneQuestIds);

		StandInPlayer.Quit();
		Boot(data);
		Assert.True(DailyQuestsManager.Instance.CurrentQuests.All(q => q.IsDone));
		int gold = Balance(PriceTypeEnum.Gold), rune = Balance(PriceTypeEnum.Rune);

		Assert.True(GameRun.Click("dailyTask1Btn"));
		GameRun.Frames(10);
		foreach (string row in new[] { "dailyTaskItem1", "dailyTaskItem2" })
		{
			GameObject getAward = GameRun.Active(row).transform.Find("getAward").gameObject;
			Host.Program.Click(getAward);
			GameRun.Frames(30);
			Host.Program.Click(getAward);
			GameRun.Frames(30);
		}
		Assert.Equal(gold + game.Award, Balance(PriceTypeEnum.Gold));
		Assert.Equal(rune + spend.Award, Balance(PriceTypeEnum.Rune));
		Assert.Empty(DailyQuestsManager.CurrentQuestIds);

		StandInPlayer.Quit();
		Boot(data);
		Assert.Equal(gold + game.Award, Balance(PriceTypeEnum.Gold));
		Assert.Equal(rune + spend.Award, Balance(PriceTypeEnum.Rune));
		Assert.Empty(DailyQuestsManager.CurrentQuestIds);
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

		// The stored days of the last top-up and swap are set and the game starts again: the day gives one quest,
		// which can be swapped.
		void SwapTheQuestOfANewDay(int storedDay)
		{
			PlayerPrefs.SetInt("lastGetNewQuestDay", storedDay);
			PlayerPrefs.SetInt("lastReplaceQuestDay", storedDay);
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

		// The next day, as the code reads it: the stored days are yesterday.
		SwapTheQuestOfANewDay(DateTime.Now.DayOfYear - 1);

		// Across the new year: stored days after today's are last year's.
		Assert.True(GameRun.Click("skipTask"));
		GameRun.Frames(30);
		Assert.Empty(DailyQuestsManager.CurrentQuestIds);
		SwapTheQuestOfANewDay(DateTime.Now.DayOfYear + 1);
	}

	/// <summary>
	/// The new quest reminder fires a day on. With no quiet hours (both ends 00:00, as a new container has them) it
	/// keeps that time.
	/// </summary>
	[Fact]
	public void TheNewQuestReminderWithoutQuietHoursKeepsItsTime()
	{
		Boot();
		NotificationContainer reminder = DailyQuestsManager.Instance.GetComponent<NotificationContainer>();
		Host.SceneParts.Set(reminder, "beginQuietTime", "00:00");
		Host.SceneParts.Set(reminder, "endQuietTime", "00:00");
		Assert.InRange(reminder.FireTimeFromThisMoment, DateTime.Now.AddDays(1).AddSeconds(-5), DateTime.Now.AddDays(1));
	}

	[Fact]
	public void EachStarConditionIsEarnedOrLostByWhatHappenedInTheStage()
	{
		Boot();
		WinFifthStage();
		bool warrior = (SelectHeroManager.SelectedCharacterClassType & CharacterClassEnum.Warrior) != 0;

		// A clean win: nobody died, the altar untouched, no bottle, no ability.
		Assert.Equal(new[] { true, true, true }, Stars("star_quest_1"));
		Assert.Equal(new[] { true, true, true }, Stars("star_quest_2"));
		Assert.Equal(new[] { warrior, false, true }, Stars("star_quest_3"));
		Assert.Equal(Stars("star_quest_1"), AdventureModeManager.Instance.CurrentReward.stars);

		// A lost game where all went wrong: a bottle and three abilities were used, the hero walked away from the route
		// and died, and the enemies destroyed the altar.
		BackToMap();
		PlayersManager.Instance.SetHeroThings(HeroType.Lion, "bottle_life_1;2");
		// The dice start again here: the quest reminder added at the boot draws one only in its quiet hours, so
		// the fight would otherwise hang on the time of day.
		UnityEngine.Random.seed = 1;
		GameRun.PlayFromMap("1_5");
		Hero hero = HeroManager.CurrentHero;
		int abilities = 0;
		AbilitiesManager.OnAbilityActivated += (ability, owner) => abilities++;
		AbilityTests.Learn("ability2");
		Assert.True(GameRun.Click("thing1Btn"));
		for (int i = 1; i <= 3; i++)
			Assert.True(GameRun.Until(() => GameRun.Click("ability2Btn") && abilities == i, 15 * GameRun.Second), "the kick is used when it is ready");
		for (int i = 0; i < 3; i++)
		{
			Host.Program.Touch(100f, 360f);
			GameRun.Frames(3 * GameRun.Second);
		}
		hero.KillSelf();
		Assert.True(GameRun.Until(() => GameManager.IsGameOver, 120 * GameRun.Second), "the stage ends");
		Assert.Equal(GameResultEnum.Lose, GameManager.ResultGame);
		Assert.Equal(new[] { false, false, false }, Stars("star_quest_1"));
		Assert.Equal(new[] { false, false, false }, Stars("star_quest_2"));
		Assert.Equal(new[] { warrior, true, false }, Stars("star_quest_3"));
	}

	[Fact]
	public void CountersOfGoldAndKillsCountWhatIsGainedAndAreKept()
	{
		// The day's quest asks for goblin kills; the device writes decimals with a comma.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			string data = BootWithQuests("daily_kill_goblins");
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

			// In a stage each kill is counted once, by the level's own manager; the goblins among them count for the day.
			int kills = 0, goblins = 0;
			EnemyManager.OnEnemyKilled += enemy => kills++;
			EnemyManager.OnEnemyKilled += enemy => goblins += enemy.Parent.name == "Goblin(Clone)" ? 1 : 0;
			WinFifthStage();
			Assert.Equal(kills, AchievementsManager.EnemiesKilled);
			Assert.True(goblins > 0);
			Assert.Equal(goblins, DailyQuestsManager.Instance.CurrentQuest("daily_kill_goblins").CurrentProgress);
			int gold = AchievementsManager.GoldForAllTime;

			StandInPlayer.Quit();
			Boot(data);
			Assert.Equal(gold, AchievementsManager.GoldForAllTime);
			Assert.Equal(kills, AchievementsManager.EnemiesKilled);
			Assert.Equal(goblins, DailyQuestsManager.Instance.CurrentQuest("daily_kill_goblins").CurrentProgress);
		}
		finally
		{
			System.Globalization.CultureInfo.CurrentCulture = culture;
		}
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
