/*
 * Checks the global map and the level controls it leads to. Clicks go through the Host, while
 * stars are written straight into PlayersManager and read back from the map's stage points. Boot
 * waits for a shown, still map before any click. The level tests first use GameRun.PlayFromMap to
 * get into stage 1_2. Then they drive the pause, restart, give-up and speed buttons.
 */
using System.Linq;
using UnityEngine;
using Host;
using Xunit;

public class MapTests
{
	/// <summary>
	/// Boots as a new start of the program in that data folder and waits until the global map is up and still.
	/// </summary>
	static string Boot(string dataFolder = null)
	{
		dataFolder = GameRun.StartInMenu(dataFolder);
		// Waiting only for the panel to show is not enough here: the map must also have stopped
		// moving and zooming before the first click.
		Assert.True(GameRun.Until(() => Object.FindObjectOfType<GlobalMapPanelControl>().IsShow && !UIMenuManager.Instance.GlobalMapIsMoving && !UIMenuManager.Instance.GlobalMapIsZooming));
		return dataFolder;
	}

	static StagePointControl Point(string stage)
	{
		// Searches every object, active or not, unlike GameRun.Active, so points of locked or
		// hidden stages are found too; First throws when no point has that name.
		return StandInPlayer.AllObjects.First(o => o.name == "stagePoint_" + stage).GetComponent<StagePointControl>();
	}

	static int StarsShown(string stage)
	{
		Transform stars = Point(stage).transform.Find("stars");
		// Counts which of fullStar1 to fullStar3 are active in the hierarchy, giving 0 to 3.
		return Enumerable.Range(1, 3).Count(i => stars.Find("fullStar" + i).gameObject.activeInHierarchy);
	}

	static void Stars(string stage, int count)
	{
		// Turns a count into three flags in order: 2 gives {true, true, false}, 0 gives none, and
		// anything above 3 still gives three.
		PlayersManager.Instance.SetStarsForStage(stage, new[] { count > 0, count > 1, count > 2 });
	}

	[Fact]
	public void AStageItsConditionsLockCannotBeStartedFromTheMapAndAnUnlockedOneCan()
	{
		Boot();

		// Stage 1_2 is locked on a fresh profile: its click leaves the menu on the map with no
		// start panel.
		Assert.True(GameRun.Click("stagePoint_1_2"));
		GameRun.Frames(10);
		Assert.Equal(MenuStateEnum.GlobalMap, MenuManager.CurrentState);
		Assert.Null(GameRun.Active("battleBtn"));

		Assert.True(GameRun.Click("stagePoint_1_1"));
		Assert.True(GameRun.Until(() => GameRun.Active("battleBtn") != null));
		Assert.Equal(MenuStateEnum.StartStage, MenuManager.CurrentState);
		Assert.True(GameRun.Click("battleBtn"));
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "Level_001" && GameManager.DoesInstanceExist()));
		Assert.Equal("1_1", AdventureModeManager.SelectedStage.Id);
		Assert.Equal(GameModeEnum.Adventure, GameModeManager.CurrentMode);
	}

	[Fact]
	public void TheMapShowsStarsAndUnlocksStagesByTheStarsOfStagesAndOfEpisodes()
	{
		Boot();
		GameObject cloud = Object.FindObjectOfType<CloudsPanelControl>().transform.Find("cloud1").gameObject;
		Assert.True(Point("1_1").IsUnlocked);
		Assert.Equal(0, StarsShown("1_1"));
		Assert.False(Point("1_2").IsUnlocked);

		// No frames run between setting stars and reading the map, so the points' unlock state and
		// star display must follow a change at once.
		Stars("1_1", 1);
		Assert.Equal(1, StarsShown("1_1"));
		Assert.True(Point("1_2").IsUnlocked);
		Assert.False(Point("1_3").IsUnlocked);

		// The bonus stage wants three stars on both stages 2 and 3.
		Stars("1_2", 3);
		Stars("1_3", 2);
		Assert.False(Point("1_b1").IsUnlocked);
		Stars("1_3", 3);
		Assert.True(Point("1_b1").IsUnlocked);

		// Episode 2 wants a star on the last stage of episode 1 and ten stars there, the bonus stage's among them.
		Stars("1_4", 1);
		Stars("1_5", 1);
		Assert.True(Point("1_5").IsUnlocked);
		Assert.False(Point("2_1").IsUnlocked);
		// The label counts episode 1's stars: 1_1 has 1, 1_2 has 3, 1_3 has 3, 1_4 has 1 and 1_5
		// has 1, which makes 9 of 10; one star on 1_b1 then makes 10.
		Assert.Equal("9/10", Point("2_1").transform.Find("starsCounter/amountPreviousEpisodeStarsRoot/amountPreviousEpisodeStarsLbl").GetComponent<UILabel>().text);
		Stars("1_b1", 1);
		Assert.True(Point("2_1").IsUnlocked);

		// Episode 3 opens with a star on episode 2; its cloud is gone when the player comes back to the map.
		Assert.False(Point("3_1").IsUnlocked);
		Stars("2_1", 1);
		Assert.True(Point("3_1").IsUnlocked);
		// The cloud stays while episode 3 opens; it goes only once the player opens a start panel
		// and comes back to the map.
		Assert.True(cloud.activeSelf);
		Assert.True(GameRun.Click("stagePoint_3_1"));
		Assert.True(GameRun.Until(() => GameRun.Active("battleBtn") != null && GameRun.Active("battleBtn").GetComponentInParent<PanelControl>().IsShow));
		Assert.True(GameRun.Click("backBtn"));
		Assert.True(GameRun.Until(() => GameRun.Active("battleBtn") == null));
		Assert.False(cloud.activeSelf);
	}

	[Fact]
	public void TheBonusStagesMapChestIsGrantedOnceWhenThatStageHasItsStars()
	{
		Boot();
		Stars("1_b1", 2);
		Assert.True(GameRun.Click("mapChest_1_b1"));
		// With two of three stars the chest grants nothing and shows a hint.
		Assert.Equal(0, PlayersManager.Instance.HowManyChestsIHave(MapScene.BonusChestId));
		Assert.Equal("Get all stars on this stage to open the chest", Object.FindObjectOfType<HintControl>().transform.Find("root/message").GetComponent<UILabel>().text);

		Stars("1_b1", 3);
		Assert.True(GameRun.Click("mapChest_1_b1"));
		Assert.Equal(1, PlayersManager.Instance.HowManyChestsIHave(MapScene.BonusChestId));
		Assert.Null(GameRun.Active("mapChest_1_b1"));
		// The saved chest record joins the chest id and its flag with a percent sign.
		Assert.Equal(MapScene.BonusChestId + "%True", PlayersManager.Instance.MapChests);
	}

	[Fact]
	public void TheDifficultyChosenOnTheStartPanelIsKeptForTheNextStart()
	{
		string data = Boot();
		// A fresh data folder starts on Hard.
		Assert.Equal(DifficultyEnum.Hard, DifficultyManager.CurrentMode);

		Assert.True(GameRun.Click("stagePoint_1_1"));
		Assert.True(GameRun.Until(() => GameRun.Active("impossibleModeBtn") != null));
		Assert.True(GameRun.Click("impossibleModeBtn"));
		Assert.Equal(DifficultyEnum.Impossible, DifficultyManager.CurrentMode);
		StandInPlayer.Quit();

		Boot(data);
		Assert.Equal(DifficultyEnum.Impossible, DifficultyManager.CurrentMode);
	}

	[Fact]
	public void PauseStopsTheGameClockAndResumeRestartsIt()
	{
		Boot();
		GameRun.PlayFromMap("1_2");
		StatisticManager clock = StatisticManager.Instance;
		GameRun.Frames(90);
		// 90 frames are three seconds at GameRun.Second frames each, so the clock must have
		// counted at least two.
		Assert.True(clock.GameSessionTime >= 2);

		Assert.True(GameRun.Click("pauseBtn"));
		Assert.Equal(GameStateEnum.Pause, GameManager.CurrentState);
		Assert.True(GameRun.Until(() => GameRun.Active("returnBtn") != null));
		int paused = clock.GameSessionTime;
		GameRun.Frames(90);
		Assert.Equal(paused, clock.GameSessionTime);

		Assert.True(GameRun.Click("returnBtn"));
		Assert.Equal(GameStateEnum.Game, GameManager.CurrentState);
		GameRun.Frames(90);
		Assert.True(clock.GameSessionTime >= paused + 2);
	}

	[Fact]
	public void RestartPlaysTheStageAgainAndGiveUpLeavesForTheMapEachCountedALoss()
	{
		Boot();
		GameRun.PlayFromMap("1_2");
		int losses = PlayersManager.Instance.AdventureModeGamesLosses;
		GameManager first = GameManager.Instance;

		Assert.True(GameRun.Click("pauseBtn"));
		Assert.True(GameRun.Until(() => GameRun.Active("restartBtn") != null));
		Assert.True(GameRun.Click("restartBtn"));
		// The restarted stage reloads the same scene name, so waiting for a new GameManager
		// instance tells the reload apart from the old level.
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "Level_003" && GameManager.DoesInstanceExist() && GameManager.Instance != first));
		Assert.Equal(losses + 1, PlayersManager.Instance.AdventureModeGamesLosses);

		// The restarted level shows its start dialog again, which must be accepted before the
		// pause button is used.
		GameRun.AcceptStartDialog();
		Assert.True(GameRun.Click("pauseBtn"));
		Assert.True(GameRun.Until(() => GameRun.Active("giveUpBtn") != null));
		Assert.True(GameRun.Click("giveUpBtn"));
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene" && MenuManager.DoesInstanceExist() && Object.FindObjectOfType<GlobalMapPanelControl>().IsShow));
		Assert.Equal(losses + 2, PlayersManager.Instance.AdventureModeGamesLosses);
	}

	[Fact]
	public void TheSpeedButtonStepsTheGameSpeedAndWrapsToNormal()
	{
		Boot();
		GameRun.PlayFromMap("1_2");
		UILabel label = GameRun.Active("timeSpeedPanel").transform.Find("iconLbl").GetComponent<UILabel>();
		Assert.Equal("x 1", label.text);

		// Each click steps the speed 1 to 1.5 to 2 to 2.5 and back to 1, and the label shows "x "
		// and the value, as "x 1.5".
		foreach (float speed in new[] { 1.5f, 2f, 2.5f, 1f })
		{
			Assert.True(GameRun.Click("timeSpeedBtn"));
			Assert.Equal(speed, Time.timeScale);
			Assert.Equal("x " + speed, label.text);
		}
	}
}
