using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// The global map as the menu scene file holds it: a stage point on the map for each stage of the level preferences
	/// (the bonus one with its map chest), the map shown from the start while the menu's other panels lie faded out, the
	/// chest effect that flies an opened chest to the hero icon, the hint bubble the points' hints show, the start stage
	/// panel with its star goals and the difficulty buttons (normalModeBtn, hardModeBtn, impossibleModeBtn, each running
	/// the menu's setter), and the first-login panel, faded out, with its own no-server notice. A stage point is clicked by
	/// its name (stagePoint_1_2, stagePoint_1_b1), the panel's start by battleBtn.
	/// </summary>
	public static class MapScene
	{
		/// <summary>
		/// The map chest of the bonus stage: the chest it grants and the stars that open it.
		/// </summary>
		public const string BonusChestId = "gold";
		public const int BonusChestStars = 3;

		/// <summary>
		/// The stage points on the map: episode, stage, type and place on the map.
		/// </summary>
		static readonly StagePoint[] Points =
		{
			new StagePoint(1, 1, StageType.Normal, -300f, -2600f),
			new StagePoint(1, 2, StageType.Normal, -150f, -2450f),
			new StagePoint(1, 3, StageType.Normal, 0f, -2300f),
			new StagePoint(1, 4, StageType.Normal, 150f, -2150f),
			new StagePoint(1, 5, StageType.Normal, 300f, -2000f),
			new StagePoint(1, 1, StageType.Bonus, 350f, -2500f),
			new StagePoint(2, 1, StageType.Normal, 200f, -1700f, bridge: true),
			new StagePoint(3, 1, StageType.Normal, -100f, -1300f)
		};

		/// <summary>
		/// The difficulty buttons of the start stage panel and the menu method each one's click runs.
		/// </summary>
		public static readonly string[,] DifficultyButtons =
		{
			{ "normalModeBtn", "SetNormalGameMode" },
			{ "hardModeBtn", "SetHardGameMode" },
			{ "impossibleModeBtn", "SetImpossibleGameMode" }
		};

		/// <summary>
		/// The name of the point for a stage, which is also what a click names (stagePoint_1_2, stagePoint_1_b1).
		/// </summary>
		public static string PointName(int episode, int stage, StageType type)
		{
			return "stagePoint_" + episode + "_" + (type == StageType.Bonus ? "b" : string.Empty) + stage;
		}

		/// <summary>
		/// Runs once the scene's objects are made and filled, before they wake; does nothing outside the menu scene.
		/// </summary>
		public static void Wire(SceneFiller filler, GameObject holder)
		{
			GlobalMapPanelControl map = holder.GetComponentInChildren<GlobalMapPanelControl>(true);
			if (map == null || holder.GetComponentInChildren<MenuManager>(true) == null)
				return;

			Transform pivotMap = (Transform)Get(map, "pivotMap");
			var points = new List<StagePointControl>();
			foreach (StagePoint point in Points)
				points.Add(MakePoint(point, pivotMap));
			Set(map, "stagePoints", points);
			// The map is the menu's first screen: the menu shows it at its start, and it does not hide itself.
			Set(map, "hideAtStart", false);
			// The friends' pictures (clones of its outputTemplate) lie over the map and are shown with it.
			Set(Find<FriendMapControl>(holder), "hideAtStart", false);

			MapChests(holder);
			ChestsEffect(holder, map);
			// The map's chests counter counts both kinds, as the shop's chests tab does.
			Set(Get(map, "allChestsCounter"), "type", DropChestType.Silver | DropChestType.Gold);
			HintBubble(filler, holder);

			// The first-login panel lies faded out until its Start shows it on a first run; its no-server notice is its own,
			// beside it (the panel hides itself as the notice shows).
			FirstLoginFBControl login = holder.GetComponentInChildren<FirstLoginFBControl>(true);
			login.gameObject.AddComponent<UIPanel>().alpha = 0f;
			Component notice = SceneFiller.Add(Child(holder, "serverDoesntAvaliablePanel"), typeof(ServerDoesntAvaliableControl));
			filler.Fill(notice, 1);
			Set(login, "serverDoesntAvaliablePanel", notice);

			foreach (MenuPanels panels in holder.GetComponentsInChildren<MenuPanels>(true))
			{
				StartStagePanel(panels.StartStagePanel as StartStagePanelControl, holder.GetComponentInChildren<MenuManager>(true));
				// The layout's panels lie faded out in the scene; the menu shows each when asked for it.
				foreach (FieldInfo field in typeof(MenuPanels).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				{
					PanelControl panel = field.GetValue(panels) as PanelControl;
					if (panel != null && !(panel is GlobalMapPanelControl))
						panel.GetComponent<UIPanel>().alpha = 0f;
				}
			}

			// The menu's adventure manager keeps the stage list only; the altar stands in the level scenes.
			AdventureModeManager adventure = holder.GetComponentInChildren<AdventureModeManager>(true);
			Component altar = (Component)Get(adventure, "altar");
			if (altar != null)
			{
				Set(adventure, "altar", null);
				UnityEngine.Object.DestroyImmediate(altar.gameObject);
			}
		}

		/// <summary>
		/// A stage point: its button on its own object (named for the stage), its opened and passed marks, three stars,
		/// its number, its first-open effect and its hint; a bonus point also carries its map chest with the chest's hint, a
		/// bridge point (the first of an episode opened by the stars of episodes) its stars counter, its locked and unlocked
		/// bridge and the hint of the stars still needed in place of the stage's.
		/// </summary>
		static StagePointControl MakePoint(StagePoint point, Transform pivotMap)
		{
			GameObject go = new GameObject(PointName(point.Episode, point.Stage, point.Type));
			go.transform.parent = pivotMap;
			go.transform.localPosition = new Vector3(point.X, point.Y, 0f);
			go.AddComponent<BoxCollider>();
			UIButton body = go.AddComponent<UIButton>();
			StagePointControl control = point.Type == StageType.Bonus ? go.AddComponent<BonusStagePointControl>() : point.Bridge ? go.AddComponent<BorderStaegPointControl>() : go.AddComponent<StagePointControl>();
			Set(control, "episode", point.Episode);
			Set(control, "stage", point.Stage);
			Set(control, "type", point.Type);
			Set(control, "bodyBtn", body);

			StarsControl stars = Child(go, "stars").AddComponent<StarsControl>();
			var full = new List<GameObject>();
			var empty = new List<GameObject>();
			for (int i = 1; i <= AdventureModeManager.NUMBER_OF_STARS; i++)
			{
				full.Add(Child(stars.gameObject, "fullStar" + i));
				empty.Add(Child(stars.gameObject, "emptyStar" + i));
			}
			Set(stars, "fullStars", full);
			Set(stars, "emptyStars", empty);
			Set(control, "starsControl", stars);

			if (point.Type == StageType.Bonus)
			{
				GameObject chest = Child(go, "mapChest_" + point.Episode + "_b" + point.Stage);
				chest.AddComponent<BoxCollider>();
				Set(control, "chestId", BonusChestId);
				Set(control, "chestIcon", chest);
				Set(control, "chestBtn", chest.AddComponent<UIButton>());
				Set(Hint<ChestHintViewer>(chest, ArrowData.ArrowType.Bottom, "MS_Map_hint_chest"), "stagePoint", control);
			}
			if (point.Bridge)
			{
				GameObject counter = Child(go, "starsCounter");
				Set(control, "starsCounter", counter);
				UIWidget root = Child(counter, "amountPreviousEpisodeStarsRoot").AddComponent<UIWidget>();
				Set(control, "amountPreviousEpisodeStarsRoot", root);
				Set(control, "amountPreviousEpisodeStarsLbl", Child(root.gameObject, "amountPreviousEpisodeStarsLbl").AddComponent<UILabel>());
				Set(Hint<BridgeHintViewer>(go, ArrowData.ArrowType.Bottom, "MS_Map_hint_bridge"), "stagePoint", control);
			}
			else
				Set(Hint<LevelHintViewer>(go, ArrowData.ArrowType.Bottom, point.Type == StageType.Bonus ? "MS_Map_hint_bonus" : "MS_Map_hint_level"), "stagePoint", control);
			// The marks, the number label, the icon and the effect are filled as the other references of the scene.
			new SceneFiller().Fill(control, 1);
			return control;
		}

		/// <summary>
		/// The map's chests: the bonus stage's chest, opened once that stage has its stars.
		/// </summary>
		static void MapChests(GameObject holder)
		{
			MapChestsManager manager = holder.GetComponentInChildren<MapChestsManager>(true);
			Chest chest = new Chest();
			chest.id = BonusChestId;
			chest.targetEpisode = 1;
			chest.targetStage = 1;
			chest.targetType = StageType.Bonus;
			chest.amountStars = BonusChestStars;
			Set(manager, "chests", new List<Chest> { chest });
		}

		/// <summary>
		/// The chest effect: its chest sprite flies to the map's hero icon.
		/// </summary>
		static void ChestsEffect(GameObject holder, GlobalMapPanelControl map)
		{
			GameObject go = Child(holder, "ChestsEffectControl");
			ChestsEffectControl effect = go.AddComponent<ChestsEffectControl>();
			Set(effect, "chestBody", Child(go, "chestBody").AddComponent<UISprite>());
			Set(effect, "heroIcon", ((Component)Get(map, "iconHeroSprt")).transform);
		}

		/// <summary>
		/// The hint bubble: its message and background, an arrow of each kind with the point of its tip, all on the root it
		/// moves, and the tween that fades the root in and out; its close listener is filled as the scene's references.
		/// </summary>
		static void HintBubble(SceneFiller filler, GameObject holder)
		{
			HintControl hint = Child(holder, "HintControl").AddComponent<HintControl>();
			GameObject root = Child(hint.gameObject, "root");
			Set(hint, "root", root.transform);
			Set(hint, "message", Child(root, "message").AddComponent<UILabel>());
			Set(hint, "anchoredContent", new UIWidget[] { Child(root, "background").AddComponent<UISprite>() });
			TweensPlayer show = Child(hint.gameObject, "showTween").AddComponent<TweensPlayer>();
			Set(show.gameObject.AddComponent<AlphaTweening>(), "target", root.AddComponent<UIWidget>());
			Set(hint, "showTween", show);
			var arrows = new List<ArrowData>();
			foreach (ArrowData.ArrowType type in Enum.GetValues(typeof(ArrowData.ArrowType)))
			{
				GameObject arrow = Child(root, type + "Arrow");
				ArrowData data = new ArrowData();
				Set(data, "type", type);
				Set(data, "arrow", arrow.AddComponent<UISprite>());
				Set(data, "point", Child(arrow, "point").transform);
				arrows.Add(data);
			}
			Set(hint, "arrows", arrows.ToArray());
			filler.Fill(hint, 1);
		}

		/// <summary>
		/// The start stage panel: three star goals, and the difficulty buttons whose clicks run the menu's setters.
		/// </summary>
		static void StartStagePanel(StartStagePanelControl panel, MenuManager menu)
		{
			if (panel == null || ((Array)Get(panel, "star")).Length > 0)
				return;
			Set(panel, "star", StarRows<StartStagePanelControl.StarControl>(panel.gameObject));
			foreach (string button in new[] { "battleBtn", "backBtn" })
				((Component)Get(panel, button)).gameObject.AddComponent<BoxCollider>();

			for (int i = 0; i < DifficultyButtons.GetLength(0); i++)
			{
				GameObject go = Child(panel.gameObject, DifficultyButtons[i, 0]);
				go.AddComponent<BoxCollider>();
				go.AddComponent<UIButton>().onClick.Add(new EventDelegate(menu, DifficultyButtons[i, 1]));
			}
		}

		struct StagePoint
		{
			public readonly int Episode;
			public readonly int Stage;
			public readonly StageType Type;
			public readonly float X;
			public readonly float Y;
			public readonly bool Bridge;

			public StagePoint(int episode, int stage, StageType type, float x, float y, bool bridge = false)
			{
				Episode = episode;
				Stage = stage;
				Type = type;
				X = x;
				Y = y;
				Bridge = bridge;
			}
		}
	}
}
