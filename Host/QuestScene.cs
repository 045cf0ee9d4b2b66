using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// What the scene files hold for the quests, achievements and leaderboard jobs, set before the scene wakes:
	/// the daily quests with their conditions and local notification, the star quests named by LevelPreferences
	/// (star_quest_1..3), the achievements on AchievementsManager, the achievements panel's row template, the daily tasks
	/// panel's rows and the map's quest strip, and the leaderboard panel's three tabs with their row templates.
	/// </summary>
	public static class QuestScene
	{
		/// <summary>
		/// Sizes the rows, layouts, positions and strip buttons alike. Layout i takes (i + 1) / 3
		/// of the row height.
		/// </summary>
		const int DailyRows = 3;

		/// <summary>
		/// Called once the scene's references are filled and before its objects wake.
		/// </summary>
		public static void Prepare(SceneFiller filler, GameObject scene)
		{
			// Each search includes inactive objects, so hidden panels and managers are prepared
			// too.
			foreach (DailyQuestsManager manager in scene.GetComponentsInChildren<DailyQuestsManager>(true))
				DailyQuests(manager);
			foreach (StarQuestsManager manager in scene.GetComponentsInChildren<StarQuestsManager>(true))
				StarQuests(manager);
			foreach (AchievementsManager manager in scene.GetComponentsInChildren<AchievementsManager>(true))
				Achievements(manager);
			GlobalMapPanelControl map = scene.GetComponentInChildren<GlobalMapPanelControl>(true);
			foreach (DailyTasksPanelControl panel in scene.GetComponentsInChildren<DailyTasksPanelControl>(true))
				DailyTasks(filler, panel, map);
			foreach (LeaderboardPanelControl panel in scene.GetComponentsInChildren<LeaderboardPanelControl>(true))
				Leaderboard(filler, panel);
			foreach (AchievementsPanelControl panel in scene.GetComponentsInChildren<AchievementsPanelControl>(true))
				AchievementsPanel(panel);
		}

		#region Daily quests

		/// <summary>
		/// One quest of each kind a game counts; all of QuestType.Other (the one type the code names). None asks for a
		/// real episode (a session records EpisodeEnum.Any) or user experience (nothing in the game adds any).
		/// </summary>
		static void DailyQuests(DailyQuestsManager manager)
		{
			// The container comes from the manager's private field. Quests go on the container's
			// object, each condition on a child of its own.
			DailyQuestsContainer container = (DailyQuestsContainer)Get(manager, "questsContainer");
			GameObject holder = container.gameObject;
			var quests = new List<DailyQuest>();

			DailyQuestConditionBase win = Condition<PlayGameDailyCondition>(holder, "daily_play_adventure", "DQ_play_adventure");
			Set(win, "gameMode", GameModeEnum.Adventure);
			Set(win, "gameResult", GameResultEnum.WinOrLose);
			// All four classes are in the mask, so a game with any of them counts.
			Set(win, "characterClass", CharacterClassEnum.Mage | CharacterClassEnum.Range | CharacterClassEnum.Rogue | CharacterClassEnum.Warrior);
			Set(win, "count", 1);
			quests.Add(Quest(holder, "daily_play_adventure", "daily_play", PriceTypeEnum.Gold, 150, win));

			DailyQuestConditionBase kill = Condition<KillEnemiesDailyCondition>(holder, "daily_kill_goblins", "DQ_kill_goblins");
			// A kill is recorded under the enemy's Type: the Goblin model is a Skeleton (LevelScene.Enemies).
			Set(kill, "enemyType", EnemyType.Skeleton.ToString());
			Set(kill, "killTimes", 10);
			quests.Add(Quest(holder, "daily_kill_goblins", "daily_kill", PriceTypeEnum.Gold, 200, kill));

			DailyQuestConditionBase ability = Condition<UseAbilityDailyCondition>(holder, "daily_use_abilities", "DQ_use_abilities");
			Set(ability, "useAbilityTimes", 5);
			quests.Add(Quest(holder, "daily_use_abilities", "daily_ability", PriceTypeEnum.Rune, 2, ability));

			DailyQuestConditionBase levelUp = Condition<GetHeroLevelUpDailyCondition>(holder, "daily_hero_level_up", "DQ_hero_level_up");
			Set(levelUp, "needGetHeroLevelUpTimes", 1);
			quests.Add(Quest(holder, "daily_hero_level_up", "daily_level", PriceTypeEnum.Gold, 150, levelUp));

			DailyQuestConditionBase gold = Condition<SpendGoldDailyCondition>(holder, "daily_spend_gold", "DQ_spend_gold");
			Set(gold, "needSpendGold", 100);
			quests.Add(Quest(holder, "daily_spend_gold", "daily_gold", PriceTypeEnum.Rune, 1, gold));

			DailyQuestConditionBase series = Condition<SeriesEpisodesDailyCondition>(holder, "daily_series_clean_wins", "DQ_series_clean_wins");
			Set(series, "count", 2);
			Set(series, "dontDie", true);
			Set(series, "needStars", StarEnum.OneOrMore);
			quests.Add(Quest(holder, "daily_series_clean_wins", "daily_series", PriceTypeEnum.Gold, 250, series));

			DailyQuestConditionBase hero = Condition<WinHeroDailyCondition>(holder, "daily_win_lion", "DQ_win_lion");
			Set(hero, "heroType", HeroType.Lion);
			Set(hero, "needWinTimes", 1);
			quests.Add(Quest(holder, "daily_win_lion", "daily_hero", PriceTypeEnum.Gold, 150, hero));

			DailyQuestConditionBase heroes = Condition<WinAnyHeroFromPairDailyCondition>(holder, "daily_win_lion_or_bear", "DQ_win_lion_or_bear");
			Set(heroes, "firstHeroType", HeroType.Lion);
			Set(heroes, "secondHeroType", HeroType.Bear);
			Set(heroes, "needWinTimes", 2);
			quests.Add(Quest(holder, "daily_win_lion_or_bear", "daily_heroes", PriceTypeEnum.Gold, 200, heroes));

			DailyQuestConditionBase warrior = Condition<WinCharacterClassDailyCondition>(holder, "daily_win_warrior", "DQ_win_warrior");
			Set(warrior, "heroCharacterClass", CharacterClassEnum.Warrior);
			Set(warrior, "needWinTimes", 1);
			quests.Add(Quest(holder, "daily_win_warrior", "daily_class", PriceTypeEnum.Gold, 150, warrior));

			DailyQuestConditionBase classes = Condition<WinAnyCharacterClassFromPairDailyCondition>(holder, "daily_win_warrior_or_rogue", "DQ_win_warrior_or_rogue");
			Set(classes, "firstHeroCharacterClass", CharacterClassEnum.Warrior);
			Set(classes, "secondHeroCharacterClass", CharacterClassEnum.Rogue);
			Set(classes, "needWinTimes", 2);
			quests.Add(Quest(holder, "daily_win_warrior_or_rogue", "daily_classes", PriceTypeEnum.Rune, 2, classes));

			// Replaces the container's list with the quests in the order added.
			Set(container, "quests", quests);

			// The "come back for a new quest" reminder DailyQuestsManager adds while its pool has room.
			NotificationContainer notification = manager.gameObject.AddComponent<NotificationContainer>();
			Set(notification, "messageKey", "DQ_notification_new_quest");
			// Fires one day after it is scheduled, does not repeat, and has a quiet window from
			// 23:00 to 09:00.
			Set(notification, "fireAfter", 1f);
			Set(notification, "fireAfterType", NotificationContainer.TimeUnit.Day);
			Set(notification, "repeateInterval", NotificationContainer.RepeatUnit.No);
			Set(notification, "payloadKeys", new[] { "type" });
			Set(notification, "payloadValues", new[] { "daily_quest" });
			Set(notification, "beginQuietTime", "23:00");
			Set(notification, "endQuietTime", "09:00");
		}

		/// <summary>
		/// The child is named &lt;quest id&gt;_condition, so each quest's condition sits on a
		/// separate object.
		/// </summary>
		static T Condition<T>(GameObject holder, string quest, string description) where T : DailyQuestConditionBase
		{
			T condition = Child(holder, quest + "_condition").AddComponent<T>();
			Set(condition, "description", description);
			return condition;
		}

		/// <summary>
		/// The title key is the id plus _title.
		/// </summary>
		static DailyQuest Quest(GameObject holder, string id, string icon, PriceTypeEnum awardType, int award, DailyQuestConditionBase condition)
		{
			DailyQuest quest = holder.AddComponent<DailyQuest>();
			Set(quest, "id", id);
			Set(quest, "title", id + "_title");
			Set(quest, "type", QuestType.Other);
			Set(quest, "iconName", icon);
			Set(quest, "awardType", awardType);
			Set(quest, "award", award);
			Set(quest, "condition", condition);
			return quest;
		}

		#endregion

		#region Star quests

		/// <summary>
		/// All conditions sit on the container's object. Repeated ones such as SQ_win and
		/// SQ_do_not_die are separate components for each quest, not shared.
		/// </summary>
		static void StarQuests(StarQuestsManager manager)
		{
			StarQuestsContainer container = (StarQuestsContainer)Get(manager, "questsContainer");
			GameObject holder = container.gameObject;
			var quests = new List<StarQuest>
			{
				StarQuest(holder, "star_quest_1",
					Star<WinGameStarCondition>(holder, "SQ_win"),
					Star<DoNotDieStarCondition>(holder, "SQ_do_not_die"),
					Star<DoNotHitBaseStarCondition>(holder, "SQ_do_not_hit_base")),
				StarQuest(holder, "star_quest_2",
					Star<WinGameStarCondition>(holder, "SQ_win"),
					Star<DoNotUseBottlesStarCondition>(holder, "SQ_do_not_use_bottles"),
					Star<DoNotUseAbilitiesStarCondition>(holder, "SQ_do_not_use_abilities")),
				StarQuest(holder, "star_quest_3",
					Star<WinCharacterStarCondition>(holder, "SQ_win_warrior", "characterType", CharacterClassEnum.Warrior),
					Star<UseAbilityStarCondition>(holder, "SQ_use_abilities", "useAbilityTimes", 3),
					Star<DoNotDieStarCondition>(holder, "SQ_do_not_die"))
			};
			Set(container, "quests", quests);
		}

		/// <summary>
		/// When a field is given, one more private field is set, e.g. useAbilityTimes = 3;
		/// otherwise only the description is set.
		/// </summary>
		static StarQuestConditionBase Star<T>(GameObject holder, string description, string field = null, object value = null) where T : StarQuestConditionBase
		{
			T condition = holder.AddComponent<T>();
			Set(condition, "description", description);
			if (field != null)
				Set(condition, field, value);
			return condition;
		}

		static StarQuest StarQuest(GameObject holder, string id, StarQuestConditionBase first, StarQuestConditionBase second, StarQuestConditionBase third)
		{
			StarQuest quest = holder.AddComponent<StarQuest>();
			Set(quest, "id", id);
			Set(quest, "firstStarCondition", first);
			Set(quest, "secondStarCondition", second);
			Set(quest, "thirdStarCondition", third);
			return quest;
		}

		#endregion

		#region Achievements

		/// <summary>
		/// One achievement for each counter AchievementsManager keeps, on its own object as the manager reads them.
		/// </summary>
		static void Achievements(AchievementsManager manager)
		{
			Achievement<AchievementKills>(manager, "ach_kill_100", "kills", 100, 50, 1);
			Achievement<AchievementEarningGold>(manager, "ach_gold_1000", "gold", 1000, 50, 1);
			Achievement<AchievementLevels>(manager, "ach_level_5", "level", 5, 100, 2);
			Achievement<AchievementAdventureStars>(manager, "ach_adventure_stars", "stars", 3, 200, 5);
			AchievementTargetValue pvp = Achievement<AchievementWinOpponents>(manager, "ach_win_10", "pvp", 10, 100, 2);
			// Only the win-opponents achievement is tied to a game mode.
			pvp.SetGameMod("Multiplayer");
		}

		/// <summary>
		/// The name and description keys come from the id; every achievement has a single rank.
		/// </summary>
		static T Achievement<T>(AchievementsManager manager, string id, string icon, int target, int experience, int rune) where T : AchievementTargetValue
		{
			T achievement = manager.gameObject.AddComponent<T>();
			achievement.SetId(id);
			achievement.SetName(id + "_name");
			achievement.SetDescription(id + "_description");
			achievement.SetIconName(icon);
			achievement.SetTargetValue(target);
			achievement.SetExpReward(experience);
			achievement.SetRuneReward(rune);
			achievement.SetMaxRank(1);
			return achievement;
		}

		#endregion

		#region Achievements panel

		/// <summary>
		/// The panel's rows: a column grid and the row template (inactive, with three rank stars) they are made from.
		/// The console is told each row's progress when the panel has opened.
		/// </summary>
		static void AchievementsPanel(AchievementsPanelControl panel)
		{
			UIGrid grid = (UIGrid)Get(panel, "grid");
			grid.arrangement = UIGrid.Arrangement.Vertical;
			AchievementItem template = (AchievementItem)Get(panel, "itemTemplate");
			template.gameObject.SetActive(false);
			var stars = (List<UISprite>)Get(template, "stars");
			// Stars are added to the template's own list in order, star1 to star3.
			for (int i = 1; i <= 3; i++)
				stars.Add(Child(template.gameObject, "star" + i).AddComponent<UISprite>());
			panel.OnStateChanged += delegate(PanelControl shown)
			{
				// Logs on Show only, once for each grid row, and each row needs a progressValueLbl
				// label.
				if (shown.State == PanelControl.VisualState.Show)
					foreach (Transform row in grid.transform)
						Console.WriteLine("Achievement {0}: {1}", row.name, row.Find("progressValueLbl").GetComponent<UILabel>().text);
			};
		}

		#endregion

		#region Daily tasks panel

		/// <summary>
		/// The panel's three rows, their layouts for one to three quests, the row positions, and the quest strip on the
		/// map (buttons dailyTask1Btn..dailyTask3Btn, each with its quest's hint) that opens the panel. The console is told
		/// each row's quest and progress when the panel has opened.
		/// </summary>
		static void DailyTasks(SceneFiller filler, DailyTasksPanelControl panel, GlobalMapPanelControl map)
		{
			GameObject go = panel.gameObject;
			var items = new DailyTaskItem[DailyRows];
			var states = new StateData[DailyRows];
			var positions = new Transform[DailyRows];
			var tasks = new DailyTaskInfo[DailyRows];
			// The strip goes under the map when there is one, otherwise under the panel.
			GameObject strip = Child(map != null ? map.gameObject : go, "dailyTasksStrip");

			for (int i = 0; i < DailyRows; i++)
			{
				GameObject row = Child(go, "dailyTaskItem" + (i + 1));
				UIWidget root = row.AddComponent<UIWidget>();
				row.AddComponent<TweenTransform>();
				DailyTaskItem item = row.AddComponent<DailyTaskItem>();
				Set(item, "root", root);
				Set(item, "skipTask", Button(row, "skipTask"));
				Set(item, "getAward", Button(row, "getAward"));
				Set(item, "indicator", Indicator(filler, row));
				filler.Fill(item, 0);
				items[i] = item;

				positions[i] = Child(go, "itemPosition" + (i + 1)).transform;

				StateData state = new StateData();
				GameObject moveRoot = Child(go, "moveRoot" + (i + 1));
				moveRoot.AddComponent<TweenTransform>();
				GameObject sizeRoot = Child(go, "sizeRoot" + (i + 1));
				UIWidget size = sizeRoot.AddComponent<UIWidget>();
				// Full height is 400, and sizeyToPercent scales it per layout: with three rows,
				// layout 1 is 1/3 (about 133), layout 2 is 2/3 (about 267) and layout 3 is 400.
				size.height = 400;
				sizeRoot.AddComponent<TweenHeight>();
				Set(state, "moveRoot", moveRoot);
				Set(state, "moveTo", Child(go, "moveTo" + (i + 1)).transform);
				Set(state, "sizeRoot", size);
				Set(state, "sizeyToPercent", (i + 1) / (float)DailyRows);
				states[i] = state;

				GameObject info = Child(strip, "dailyTaskInfo" + (i + 1));
				DailyTaskInfo task = info.AddComponent<DailyTaskInfo>();
				// The tween slides the button between its hidden and shown anchor objects.
				UIButton button = Button(info, "dailyTask" + (i + 1) + "Btn");
				TweenTransform slide = button.gameObject.AddComponent<TweenTransform>();
				slide.from = Child(info, "hidden").transform;
				slide.from.gameObject.AddComponent<UIAnchor>();
				slide.to = Child(info, "shown").transform;
				slide.to.gameObject.AddComponent<UIAnchor>();
				Set(task, "rootBtn", button);
				// The hint points from the top, uses the key MS_Map_hint_daily and is linked to
				// its strip entry.
				Set(Hint<DailyQuestHintViewer>(button.gameObject, ArrowData.ArrowType.Top, "MS_Map_hint_daily"), "dailyTaskInfo", task);
				Set(task, "indicator", Indicator(filler, info));
				filler.Fill(task, 0);
				tasks[i] = task;
			}

			Set(panel, "items", items);
			Set(panel, "itemStates", states);
			Set(panel, "itemPositions", positions);
			Set(panel, "tasks", tasks);
			panel.OnStateChanged += delegate(PanelControl shown)
			{
				if (shown.State == PanelControl.VisualState.Show)
					foreach (DailyTaskItem item in items)
						if (item.IsInit && item.Root.alpha > 0f)
							Console.WriteLine("Daily quest {0}: {1}", ((UILabel)Get(item, "description")).text,
								((GameObject)Get(item, "awardGetRoot")).activeSelf ? "done" : ((UILabel)Get(Get(item, "indicator"), "counter")).text);
			};
		}

		static DailyTaskProgress Indicator(SceneFiller filler, GameObject parent)
		{
			DailyTaskProgress indicator = Child(parent, "indicator").AddComponent<DailyTaskProgress>();
			filler.Fill(indicator, 0);
			return indicator;
		}

		static UIButton Button(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UISprite>();
			go.AddComponent<BoxCollider>();
			return go.AddComponent<UIButton>();
		}

		#endregion

		#region Leaderboard panel

		/// <summary>
		/// The League, Local and Friends tabs with their header buttons (leagueTabBtn, localTabBtn, friendsTabBtn).
		/// </summary>
		static void Leaderboard(SceneFiller filler, LeaderboardPanelControl panel)
		{
			Set(panel, "avatarMaterialTemplate", new Material());
			Set(panel, "bittleTitleKey", "LB_battles");
			Set(panel, "victoryTitleKey", "LB_victories");
			Set(panel, "dayOfLeagueKey", "LB_day_of_league");
			Set(panel, "tabsButtons", new[]
			{
				TabButton<LeaderboardLeagueTab>(filler, panel, LeaderboardType.League, "league"),
				TabButton<LeaderboardLocalTab>(filler, panel, LeaderboardType.Local, "local"),
				TabButton<LeaderboardFriendsTab>(filler, panel, LeaderboardType.Friends, "friends")
			});
		}

		static LeaderboardTabButton TabButton<T>(SceneFiller filler, LeaderboardPanelControl panel, LeaderboardType type, string name) where T : LeaderboardTab
		{
			// The tab <name>Tab and its button <name>TabBtn are siblings under the panel, and both
			// carry the same LeaderboardType.
			GameObject tabGo = Child(panel.gameObject, name + "Tab");
			T tab = tabGo.AddComponent<T>();
			Set(tab, "type", type);
			Set(tab, "content", Child(tabGo, "content").AddComponent<TweensPlayer>());
			GameObject scroll = Child(tabGo, "scrollList");
			scroll.AddComponent<UIPanel>();
			ManualBoundsScrollView scrollView = scroll.AddComponent<ManualBoundsScrollView>();
			scrollView.movement = UIScrollView.Movement.Vertical;
			Set(tab, "scrollList", scrollView);
			GameObject rows = Child(scroll, "rows");
			// The wrapper's content root is the rows object itself, and it scrolls with the tab's
			// scroll view.
			WrapScrollItemContent wrapper = rows.AddComponent<WrapScrollItemContent>();
			Set(wrapper, "scrollContentRoot", rows.transform);
			Set(wrapper, "scrollView", scrollView);
			Set(tab, "contentWrapper", wrapper);
			// The top row has its own item type; the up, center and down rows share
			// LeaderboardScrollCompositeItem.
			Set(tab, "topItemTemplate", Template<LeaderboardScrollTopItem>(filler, tabGo, "topItemTemplate"));
			Set(tab, "upItemTemplate", Template<LeaderboardScrollCompositeItem>(filler, tabGo, "upItemTemplate"));
			Set(tab, "centerItemTemplate", Template<LeaderboardScrollCompositeItem>(filler, tabGo, "centerItemTemplate"));
			Set(tab, "downItemTemplate", Template<LeaderboardScrollCompositeItem>(filler, tabGo, "downItemTemplate"));
			filler.Fill(tab, 0);

			GameObject buttonGo = Child(panel.gameObject, name + "TabBtn");
			LeaderboardTabButton button = buttonGo.AddComponent<LeaderboardTabButton>();
			Set(button, "type", type);
			Set(button, "tab", tab);
			Set(button, "selector", Child(buttonGo, "selector").AddComponent<TweensPlayer>());
			buttonGo.AddComponent<UISprite>();
			buttonGo.AddComponent<BoxCollider>();
			Set(button, "button", buttonGo.AddComponent<UIButton>());
			GameObject title = Child(buttonGo, "title");
			// The button has just the one title label.
			Set(button, "titles", new[] { title.AddComponent<UILabel>() });
			return button;
		}

		/// <summary>
		/// A row template: an inactive widget with a collider, its labels and toggles, cloned for each row.
		/// </summary>
		static T Template<T>(SceneFiller filler, GameObject parent, string name) where T : Component
		{
			GameObject go = Child(parent, name);
			// Deactivated before any component is added, so none of them wakes on the template
			// itself.
			go.SetActive(false);
			go.AddComponent<UIWidget>();
			go.AddComponent<BoxCollider>();
			T item = go.AddComponent<T>();
			Set(item, "avatarMaterialTemplate", new Material());
			Set(item, "bittleTitleKey", "LB_battles");
			Set(item, "victoryTitleKey", "LB_victories");
			Set(item, "dynamicIconToggle", Toggle<SpriteToggle, UISprite>(go, "dynamicIcon"));
			Set(item, "dynamicCountToggle", Toggle<ColorToggle, UILabel>(go, "dynamicCountColor"));
			filler.Fill(item, 0);
			return item;
		}

		static TToggle Toggle<TToggle, TWidget>(GameObject parent, string name) where TToggle : Component where TWidget : Component
		{
			GameObject go = Child(parent, name);
			go.AddComponent<TWidget>();
			return go.AddComponent<TToggle>();
		}

		#endregion

	}
}
