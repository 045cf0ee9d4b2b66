using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// What the scene files hold for the 1v1 match. In the menu: the multiplayer panel (the player's rank and wins, the
	/// battle button) and the search timer with its background light template, and the match's loading screen. In
	/// MultiplayerScene (built on the level's setup, LevelScene.Prepare): the waves of the match, the three abilities
	/// whose troubles go to the opponent (ids Abilities) with their buttons (ABILITY + "Btn"), the troubles the opponent
	/// may send (ids Troubles) on TroublesManager, the trouble panel (opened by troublesBtn, buttons problemBtn1..8), the
	/// countdown before the start, the HUD with both bases' health and the map switch, the opponent's markers on the map,
	/// the end panel (the rank shown when the match is won, the defeat panel when lost), the pause panel with its give-up
	/// button.
	/// </summary>
	public static class MultiplayerScene
	{
		public const string Name = "MultiplayerScene";

		/// <summary>
		/// The countdown (seconds) before the client tells the server it is ready.
		/// </summary>
		public const float CountdownSeconds = 3f;

		/// <summary>
		/// The abilities: id, kind, mana cost. Each one's button is the object ID + "Btn".
		/// </summary>
		static readonly object[][] AbilityKinds =
		{
			new object[] { "creation", typeof(MultiplayerAbilityCreation), 20 },
			new object[] { "ignoring", typeof(MultiplayerAbilityIgnoring), 20 },
			new object[] { "rabies", typeof(MultiplayerAbilityRabies), 20 }
		};

		public static readonly string[] Abilities = AbilityKinds.Select(a => (string)a[0]).ToArray();

		/// <summary>
		/// The troubles: id, kind, the field of its strength and that value. Wave troubles recharge for 30 s, hero troubles
		/// last 10 s; each may be used three times a match.
		/// </summary>
		static readonly object[][] TroubleKinds =
		{
			new object[] { "wave_health", typeof(WaveHealthTrouble), "healthCoef", 0.25f },
			new object[] { "wave_damage", typeof(WaveDamageTrouble), "damageCoef", 0.25f },
			new object[] { "wave_attack_speed", typeof(WaveAttackSpeedTrouble), "attackSpeedCoef", 0.25f },
			new object[] { "wave_spawn_time", typeof(WaveSpawnTimeTrouble), "spawnTimeCoef", 0.25f },
			new object[] { "hero_general", typeof(HeroGeneralTrouble), "strengthCoef", 0.2f },
			new object[] { "hero_damage", typeof(HeroDamageTrouble), "damageCoef", 0.2f },
			new object[] { "hero_move_speed", typeof(HeroMoveSpeedTrouble), "moveSpeedCoef", 0.2f },
			new object[] { "hero_physics_resist", typeof(HeroPhysicsResistTrouble), "physicsResistCoef", 0.2f }
		};

		public static readonly string[] Troubles = TroubleKinds.Select(t => (string)t[0]).ToArray();

		/// <summary>
		/// Called for each component the scene filler fills, before the scene wakes.
		/// </summary>
		public static void Fill(SceneFiller filler, Component component, int depth)
		{
			if (component is MenuPanels)
			{
				// Filled once the menu's own panels are made (Prepare): the sign-in and no-server panels it opens are
				// the menu's, not its own.
				pending.Add(Panel(component, "multiplayerPanel", typeof(MultiplayerMainInfoPanelControl)));
				pending.Add(Panel(component, "findMultiplayerTimerPanel", typeof(MultiplayerTimerPanelControl)));
			}
			else if (component is MultiplayerTimerPanelControl)
			{
				TimerPanel(component);
			}
			else if (component is MultiplayerLoadingScreen)
			{
				foreach (string side in new[] { "my", "opponent" })
				{
					var view = new MultiplayerLoadingScreen.PlayerView();
					GameObject go = Child(component.gameObject, side);
					view.name = Child(go, "name").AddComponent<UILabel>();
					view.heroAvatar = Child(go, "heroAvatar").AddComponent<UITexture>();
					view.heroLevel = Child(go, "heroLevel").AddComponent<UILabel>();
					view.gameWinned = Child(go, "gameWinned").AddComponent<UILabel>();
					view.rank = Child(go, "rank").AddComponent<UILabel>();
					Set(component, side, view);
				}
			}
			else if (component is GamePanels && StandInPlayer.SceneName == Name)
			{
				filler.Fill(Panel(component, "endGamePanel", typeof(WinMultiplayerGamePanelConrol)), depth + 1);
				filler.Fill(Panel(component, "pausePanel", typeof(MultiplayerPausePanelControl)), depth + 1);
			}
		}

		/// <summary>
		/// Called by the scene filler once the roots of a scene are made and filled (after LevelScene.Prepare), before
		/// they wake.
		/// </summary>
		public static void Prepare(SceneFiller filler, GameObject holder)
		{
			foreach (Component panel in pending)
				filler.Fill(panel, 1);
			pending.Clear();
			if (StandInPlayer.SceneName == "MenuScene")
			{
				// The sign-in and no-server panels open only through their Show, which wakes them; until then their
				// buttons are not there to press.
				foreach (PanelControl panel in holder.GetComponentsInChildren<PanelControl>(true).Where(p => p is NeedLoginFBControl || p is ServerDoesntAvaliableControl))
					panel.gameObject.SetActive(false);
			}
			if (StandInPlayer.SceneName != Name)
				return;
			Set(Find<GameModeManager>(holder), "currentMode", GameModeEnum.Multiplayer);
			Set(Find<WavesManager>(holder), "wavesScenarioPath", "waves/" + MultiplayerModeManager.WAVES_PACK_NAME);

			MultiplayerModeManager manager = Find<MultiplayerModeManager>(holder);
			var abilities = (List<MultiplayerAbilityBase>)Get(manager, "abilities");
			foreach (object[] kind in AbilityKinds)
			{
				var ability = (MultiplayerAbilityBase)Child(manager.gameObject, (string)kind[0]).AddComponent((Type)kind[1]);
				Set(ability, "id", kind[0]);
				Set(ability, "abilityName", "multiplayer_ability_name_" + kind[0]);
				Set(ability, "abilityDescription", "multiplayer_ability_description_" + kind[0]);
				Set(ability, "abilityShortInfo", "multiplayer_ability_info_" + kind[0]);
				Set(ability, "abilityIconName", kind[0] + "_icon");
				Set(ability, "manaCost", kind[2]);
				abilities.Add(ability);
				ability.OnOwnerEffectActivated += used => Console.WriteLine("Ability {0} used: the opponent gets its trouble", used.Id);
				ability.OnOpponentEffectActivated += sent => Console.WriteLine("Trouble {0} from the opponent runs for {1} s", sent.Id, sent.LifeTime);
			}
			AbilityButtons(Find<MultiplayerAbilitiesPanelControl>(holder));

			TroublesManager troubles = Find<TroublesManager>(holder);
			foreach (object[] kind in TroubleKinds)
			{
				var trouble = (TroubleBase)troubles.gameObject.AddComponent((Type)kind[1]);
				Set(trouble, "id", kind[0]);
				Set(trouble, "troubleName", "trouble_name_" + kind[0]);
				Set(trouble, "iconName", kind[0] + "_icon");
				Set(trouble, "group", ((string)kind[0]).Split('_')[0]);
				Set(trouble, "maxUseTimes", 3);
				Set(trouble, trouble is WaveTroubleBase ? "rechargeTime" : "activityTime", trouble is WaveTroubleBase ? 30f : 10f);
				Set(trouble, (string)kind[2], kind[3]);
			}
			ProblemPanel(Find<UseProblemPanel>(holder), holder);

			// The end panel shows the rank when the match is won, the defeat panel when it is lost; the HUD both bases' health
			// and the map switch.
			LevelScene.ResultPanels(filler, Find<GamePanels>(holder), typeof(DefeateMulitplayerGamePanelControl));
			Hud(filler, holder, typeof(MultiplayerHUDPanelControl), Get(manager, "altar"));
			OpponentMarkers(Find<MapManager>(holder));

			AutoStartPanelControl autoStart = Find<AutoStartPanelControl>(holder);
			Set(autoStart, "delay", CountdownSeconds);
			Set(autoStart, "waitTiltKey", "multiplayer_wait_opponent");
			Set(autoStart, "hideAtStart", false);
			Log();
		}

		/// <summary>
		/// One button an ability, each with its mana marker, cooldown lock and icon; the description shown on a long press.
		/// </summary>
		static void AbilityButtons(MultiplayerAbilitiesPanelControl panel)
		{
			var buttons = (List<MultiplayerAbilityButton>)Get(panel, "abilites");
			foreach (string id in Abilities)
			{
				GameObject go = Child(panel.gameObject, id + "Btn");
				go.AddComponent<BoxCollider>();
				go.AddComponent<UISprite>();
				go.AddComponent<UIButton>();
				MultiplayerAbilityButton button = go.AddComponent<MultiplayerAbilityButton>();
				Set(button, "id", id);
				Set(button, "manaIdentifier", Child(go, "manaIdentifier"));
				GameObject lockObject = Child(go, "lockPrg");
				ProgressControl lockPrg = lockObject.AddComponent<ProgressControl>();
				Set(lockPrg, "progressSprite", Child(lockObject, "progressSprite").transform);
				Set(lockPrg, "timerLbl", Child(lockObject, "timerLbl").AddComponent<UILabel>());
				Set(button, "lockPrg", lockPrg);
				Set(button, "iconSprt", Child(go, "iconSprt").AddComponent<UISprite>());
				buttons.Add(button);
			}
		}

		/// <summary>
		/// The opponent's persons on the minimap: one marker template a person type, put in the map's body.
		/// </summary>
		static void OpponentMarkers(MapManager map)
		{
			MultiplayerMapController markers = Child(map.gameObject, "opponentMap").AddComponent<MultiplayerMapController>();
			Set(markers, "mapContainerBody", Get(map, "mapContainerBody"));
			Set(markers, "pivotPoint", Get(map, "pivotPoint"));
			var templates = new List<MultiplayerMapPoint>();
			foreach (PersonType type in Enum.GetValues(typeof(PersonType)))
			{
				GameObject template = StandInPlayer.CreatePrefab("opponentPoint" + type);
				Child(template, "sprite").AddComponent<UISprite>();
				MultiplayerMapPoint point = template.AddComponent<MultiplayerMapPoint>();
				Set(point, "type", type);
				templates.Add(point);
			}
			Set(markers, "templatesPoint", templates.ToArray());
		}

		/// <summary>
		/// Eight buttons, each sending one trouble and showing its id; the scene's troublesBtn opens and closes the panel.
		/// </summary>
		static void ProblemPanel(UseProblemPanel panel, GameObject holder)
		{
			var buttons = new UIButton[Troubles.Length];
			for (int i = 0; i < buttons.Length; i++)
			{
				GameObject go = Child(panel.gameObject, "problemBtn" + (i + 1));
				go.AddComponent<BoxCollider>();
				buttons[i] = go.AddComponent<UIButton>();
				Child(go, "label").AddComponent<UILabel>();
			}
			Set(panel, "problemButtons", buttons);
			Set(panel, "problemIds", Troubles.ToArray());
			GameObject open = Child(holder, "troublesBtn");
			open.AddComponent<BoxCollider>();
			open.AddComponent<UIButton>().onClick.Add(new EventDelegate(panel, "ShowTrigger"));
		}

		/// <summary>
		/// Tells on the console how the match goes: the opponent's persons and values, the abilities used and the troubles
		/// received (the search, the start, the result and the rank are logged by the game itself).
		/// </summary>
		static void Log()
		{
			MultiplayerModeManager.OnOpponentPersonCreatedOnMap += person => Console.WriteLine("Opponent {0} {1} appeared at {2}", person.type, person.id, person.position);
			MultiplayerModeManager.OnOpponentPersonDestroyedOnMap += person => Console.WriteLine("Opponent {0} {1} died", person.type, person.id);
			MultiplayerModeManager.OnOpponentHeroHealthChanged += person => Console.WriteLine("Opponent hero health {0}/{1}", person.health, person.maxHealth);
			MultiplayerModeManager.OnOpponentAltarHeroHealthChanged += person => Console.WriteLine("Opponent altar health {0}/{1}", person.health, person.maxHealth);
			MultiplayerModeManager.OnOpponentHeroManaChanged += person => Console.WriteLine("Opponent hero mana {0}/{1}", person.mana, person.maxMana);
			MultiplayerModeManager.OnOpponentHeroExperienceChanged += person => Console.WriteLine("Opponent hero experience {0}/{1}", person.experience, person.experienceToNextLevel);
			MultiplayerModeManager.OnOpponentHeroLevelChanged += person => Console.WriteLine("Opponent hero level {0}", person.level);
			TroublesManager.OnTroublesActivityChanged += trouble => Console.WriteLine("Trouble {0} {1}", trouble.Id, trouble.IsActive ? "activated" : "finished");
		}

		#region Helpers

		static readonly List<Component> pending = new List<Component>();

		/// <summary>
		/// The panel a field of the owner holds, of the given kind (made when the field is unset).
		/// </summary>
		#endregion
	}
}
