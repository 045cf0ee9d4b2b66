using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// What the ability prefabs and the scene files hold for abilities, talents, bottles and boosts: the hero ability sets
	/// that AbilitiesManager loads by Resources path (Abilities/HERO, AllyAbilities/HERO: one child a ability with its
	/// values and its talent node), the boost templates under BoostsManager, the HUD's ability buttons (abilitySlot1..3,
	/// tapped on ability1Btn..ability3Btn) and bottle/scroll buttons (thingSlot1..2, tapped on thing1Btn, thing2Btn), and
	/// the talent tree buttons of the level and the hero choice (talent_NODE, e.g. talent_ability2; the description's
	/// upgradeBtn spends the point, closeTalentTreeBtn closes the tree). Node ids are the same for every hero: ability0 (the passive one, which has no button)
	/// to ability3, and each ability's parameter node abilityN_1.
	/// </summary>
	public static class AbilityScene
	{
		/// <summary>
		/// Each hero's abilities in the order of their buttons (the passive one first): the ability component and its base
		/// values (the keys of ParameterEnum). The first value after the mana cost and cooldown is the one the
		/// ability's talent node raises, by a quarter a level.
		/// </summary>
		static readonly Dictionary<HeroType, string[][]> Abilities = new Dictionary<HeroType, string[][]>
		{
			{ HeroType.Lion, new[] {
				new[] { "LionProtectionAura", "PHYSICS_RESIST_COEF=0.2 MAGIC_RESIST_COEF=0.2" },
				new[] { "LionShieldImmortality", "MANA_COST=25 COOLDOWN=20 TIME=5 ATTACK_SPEED_COEF=0.5" },
				new[] { "LionRoundKick", "MANA_COST=20 COOLDOWN=10 DAMAGE_COEF=2 RADIUS=5" },
				new[] { "LionSmashingBlades", "MANA_COST=35 COOLDOWN=25 DAMAGE_COEF=0.5 RADIUS=5" } } },
			{ HeroType.Fox, new[] {
				new[] { "FoxFastAttack", "ATTACK_SPEED_COEF=0.2 MOVE_SPEED_COEF=0.1" },
				new[] { "FoxJerk", "MANA_COST=20 COOLDOWN=10 DAMAGE_COEF=1.5 RADIUS=4" },
				new[] { "FoxBackstab", "MANA_COST=25 COOLDOWN=15 ENEMY_COUNT=3" },
				new[] { "FoxLightningStrike", "MANA_COST=35 COOLDOWN=25 DAMAGE_COEF=2 RADIUS=6 ENEMY_COUNT=4" } } },
			{ HeroType.Hawk, new[] {
				new[] { "HawkCripplingShot", "DAMAGE_COEF=0.1 SLOWDOWN_MOVE_COEF=0.7" },
				new[] { "HawkExplosiveBullet", "MANA_COST=25 COOLDOWN=12 DAMAGE_COEF=2 RADIUS=3" },
				new[] { "HawkQuadShot", "MANA_COST=20 COOLDOWN=10 NUMBER_SHOT_DAMAGE_COEF=1,0.75,0.5,0.25" },
				new[] { "HawkExcellentShooter", "MANA_COST=35 COOLDOWN=25 DURATION=6 ATTACK_SPEED_COEF=0.5 CRITICAL_CHANCE_COEF=0.3" } } },
			{ HeroType.Salamander, new[] {
				new[] { "SalamanderBurning", "DAMAGE_COEF=0.1 RADIUS=3" },
				new[] { "SalamanderFireball", "MANA_COST=25 COOLDOWN=10 TARGET_DAMAGE_COEF=2 AROUND_DAMAGE_COEF=1 RADIUS=3" },
				new[] { "SalamanderExplosion", "MANA_COST=20 COOLDOWN=12 DAMAGE_COEF=1.5 RADIUS=5" },
				new[] { "SalamanderMeteorRain", "MANA_COST=40 COOLDOWN=30 DAMAGE_COEF=3 RADIUS=5" } } },
			{ HeroType.Bear, new[] {
				new[] { "BearSlidingKick", "DAMAGE_COEF=0.3 RADIUS=3" },
				new[] { "BearRage", "MANA_COST=25 COOLDOWN=20 TIME=6 ATTACK_SPEED_COEF=0.3 DAMAGE_COEF=0.5" },
				new[] { "BearWhirlwind", "MANA_COST=30 COOLDOWN=15 TIME=4 DAMAGE_COEF=0.5 RADIUS=4 ATTACK_SPEED_COEF=0.5" },
				new[] { "BearQuake", "MANA_COST=35 COOLDOWN=25 DAMAGE_COEF=2 RADIUS=6" } } },
			{ HeroType.Snake, new[] {
				new[] { "SnakePoisonedBlades", "DAMAGE_COEF=0.1 TIME=3" },
				new[] { "SnakeInvisibility", "MANA_COST=20 COOLDOWN=20 TIME=5 DAMAGE_COEF=2" },
				new[] { "SnakeStiflingCloud", "MANA_COST=30 COOLDOWN=18 TIME=5 DAMAGE_COEF=0.3 RADIUS=4 ATTACK_SPEED_COEF=0.5" },
				new[] { "SnakeFanDaggers", "MANA_COST=35 COOLDOWN=20 DAMAGE_COEF=1.5 RADIUS=6" } } },
			{ HeroType.Crow, new[] {
				new[] { "CrowAccurateShot", "DAMAGE_COEF=0.2 RADIUS=2" },
				new[] { "CrowArrowOfFate", "MANA_COST=25 COOLDOWN=12 TARGET_DAMAGE_COEF=3 RADIUS=2" },
				new[] { "CrowShotTheCrow", "MANA_COST=25 COOLDOWN=15 TARGET_DAMAGE_COEF=2 AROUND_DAMAGE_COEF=1 RADIUS=3" },
				new[] { "CrowRainOfArrows", "MANA_COST=40 COOLDOWN=30 DAMAGE_COEF=2 RADIUS=5" } } },
			{ HeroType.Spider, new[] {
				new[] { "SpiderStickyCobwebs", "ATTACK_SPEED_COEF=0.8 SLOWDOWN_MOVE_COEF=0.7" },
				new[] { "SpiderBite", "MANA_COST=20 COOLDOWN=10 TIME=3 DAMAGE_COEF=2" },
				new[] { "SpiderPoisonBomb", "MANA_COST=30 COOLDOWN=15 DAMAGE_COEF=2 AROUND_DAMAGE_COEF=1 RADIUS=3" },
				new[] { "SpiderPoisonPool", "MANA_COST=35 COOLDOWN=25 TIME=5 DAMAGE_COEF=0.5 RADIUS=4" } } }
		};

		const int ParameterMaxLevel = 3;
		const int AbilityButtons = 3;
		const int ThingButtons = 2;

		/// <summary>
		/// The boost templates: id, component, its values.
		/// </summary>
		static readonly object[][] Boosts =
		{
			new object[] { "boost_luck", typeof(LuckBoost), new object[] { "dodgeChanceCoef", 0.5f, "criticalDamageChanceCoef", 0.5f } },
			new object[] { "boost_rage", typeof(RageBoost), new object[] { "damageCoef", 0.3f, "attackSpeedCoef", 0.2f } },
			new object[] { "boost_second_chance", typeof(SecondChanceBoost), new object[0] }
		};

		static readonly Assembly Game = typeof(GameManager).Assembly;

		#region Hooks

		/// <summary>
		/// Called once a scene's roots are made and filled, before they wake: the ability prefabs are provided from now on
		/// and, in a level, what the abilities do is told on the console.
		/// </summary>
		public static void Prepare(SceneFiller filler, GameObject holder)
		{
			UsePrefabs(AbilityPrefab);
			if (holder.GetComponentInChildren<HeroManager>(true) != null)
				Log();
		}

		/// <summary>
		/// Called for each component the scene filler fills, before its fields are filled.
		/// </summary>
		public static void Fill(SceneFiller filler, Component component, int depth)
		{
			if (component is BoostsManager)
				FillBoosts((BoostsManager)component);
			else if (component is HUDPanelControl)
				FillHud(filler, (HUDPanelControl)component);
			else if (component is TalentTreePanelControl)
				FillTalentTree(filler, component, "parameterButtons");
			else if (component is ChooseHeroTalentTreePanelControl)
				FillTalentTree(filler, component, "parametrButtons");
			else if (component is StartStagePanelControl)
				FillBoosters((StartStagePanelControl)component);
			else if (component is DisplayedEffectsPanelControl)
				FillEffects(filler, (DisplayedEffectsPanelControl)component);
		}

		#endregion

		#region Prefabs

		/// <summary>
		/// Abilities/HERO and AllyAbilities/HERO for their Resources paths; null for other paths.
		/// </summary>
		static GameObject AbilityPrefab(string path)
		{
			string[] parts = path.Split('/');
			HeroType hero;
			if (parts.Length != 2 || !Enum.TryParse(parts[1], out hero) || !Abilities.ContainsKey(hero))
				return null;
			if (parts[0] == "Abilities")
				return AbilitiesPrefab(hero);
			return parts[0] == "AllyAbilities" ? AllyAbilitiesPrefab(hero) : null;
		}

		/// <summary>
		/// A hero's ability set: one child a ability (sorted by priority, the passive one first), each with its talent node.
		/// </summary>
		public static GameObject AbilitiesPrefab(HeroType hero)
		{
			return AbilitySet(hero, "Abilities", string.Empty);
		}

		/// <summary>
		/// The set an allied hero plays with: the same ids, nodes and values, with the ally's ability components (heroes
		/// with no ally kinds give none).
		/// </summary>
		public static GameObject AllyAbilitiesPrefab(HeroType hero)
		{
			return Abilities[hero].Any(a => Game.GetType("Ally" + a[0]) != null) ? AbilitySet(hero, "AllyAbilities", "Ally") : null;
		}

		/// <summary>
		/// A hero model's ability effect (a field such as roundKickEffect): its particle system, tied to the hero's ability
		/// whose name it holds.
		/// </summary>
		public static AbilitiesParticleSystem Effect(GameObject body, string field, HeroType hero)
		{
			GameObject go = Child(body, field);
			AbilitiesParticleSystem effect = go.AddComponent<AbilitiesParticleSystem>();
			ParticleSystem system = go.AddComponent<ParticleSystem>();
			system.duration = 1f;
			Set(effect, "parentSystem", system);
			string[] ability = Abilities[hero].FirstOrDefault(a => field.ToLowerInvariant().Contains(a[0].Substring(hero.ToString().Length).ToLowerInvariant()));
			Set(effect, "abilityID", ability != null ? ability[0] : string.Empty);
			return effect;
		}

		static GameObject AbilitySet(HeroType hero, string folder, string prefix)
		{
			GameObject root = StandInPlayer.CreatePrefab(hero.ToString());
			string[][] abilities = Abilities[hero];
			for (int i = 0; i < abilities.Length; i++)
			{
				Type type = Game.GetType(prefix + abilities[i][0]);
				if (type == null)
					continue;
				GameObject go = Child(root, abilities[i][0]);
				Component ability = go.AddComponent(type);
				string node = "ability" + i;
				Set(ability, "id", abilities[i][0]);
				Set(ability, "nodeId", node);
				Set(ability, "priority", i + 1);
				Set(ability, "abilityName", "ability_name_" + abilities[i][0]);
				if (FindField(ability, "abilityDescription") != null)
					Set(ability, "abilityDescription", "ability_description_" + abilities[i][0]);
				if (FindField(ability, "abilityIconName") != null)
					Set(ability, "abilityIconName", "ability_icon_" + abilities[i][0]);
				Set(ability, "conditions", new LevelCondition[0]);
				Set(ability, "baseValue", Values(abilities[i][1]));
				Set(ability, "parameters", new[] { Parameter(go, node + "_1", (ILevel)ability, abilities[i][1]) });
				Templates(ability);
				new SceneFiller().Fill(ability, 1);
			}
			return root;
		}

		/// <summary>
		/// The talent node under an ability: three levels, each raising the ability's first value by a quarter (whole
		/// numbers rounded up); it opens
		/// once the ability itself is learned.
		/// </summary>
		static AbilityParameters Parameter(GameObject ability, string node, ILevel parent, string values)
		{
			AbilityParameters parameter = Child(ability, node).AddComponent<AbilityParameters>();
			Set(parameter, "nodeId", node);
			Set(parameter, "maxLevel", ParameterMaxLevel);
			Set(parameter, "parameterName", "ability_parameter_name_" + node);
			Set(parameter, "description", "ability_parameter_description_" + node);
			Set(parameter, "iconName", "ability_parameter_icon_" + node);
			Set(parameter, "conditions", new[] { new LevelCondition(parent) });
			Set(parameter, "nextParameters", new AbilityParameters[0]);
			string main = values.Split(' ').First(v => !v.StartsWith("MANA_COST", StringComparison.Ordinal) && !v.StartsWith("COOLDOWN", StringComparison.Ordinal));
			string key = main.Split('=')[0];
			string[] numbers = main.Split('=')[1].Split(',');
			var levels = new Parameters[ParameterMaxLevel];
			for (int level = 1; level <= ParameterMaxLevel; level++)
			{
				float factor = 1f + 0.25f * level;
				// Whole numbers (a count of enemies) stay whole.
				string raised = string.Join(",", numbers.Select(n => n.Contains(".") ? (float.Parse(n, CultureInfo.InvariantCulture) * factor).ToString(CultureInfo.InvariantCulture) : ((int)Math.Ceiling(int.Parse(n) * factor)).ToString()));
				levels[level - 1] = Values(key + "=" + raised);
			}
			Set(parameter, "values", levels);
			return parameter;
		}

		/// <summary>
		/// Values "KEY=VALUE KEY=VALUE" as the ability's parameters.
		/// </summary>
		static Parameters Values(string values)
		{
			Parameters parameters = new Parameters();
			var keys = (List<ParameterEnum>)FindField(parameters, "keys").GetValue(parameters);
			var texts = (List<string>)FindField(parameters, "values").GetValue(parameters);
			foreach (string pair in values.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = pair.Split('=');
				keys.Add((ParameterEnum)Enum.Parse(typeof(ParameterEnum), parts[0]));
				// The values are read in the current culture (Convert.ToSingle).
				texts.Add(string.Join(",", parts[1].Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture).ToString(CultureInfo.CurrentCulture))));
			}
			return parameters;
		}

		/// <summary>
		/// The prefabs an ability clones (bullets, rains, pools, hit effects): each its own prefab with what it carries.
		/// </summary>
		static void Templates(Component ability)
		{
			foreach (FieldInfo field in Fields(ability.GetType()))
			{
				if (!typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract || field.GetValue(ability) as UnityEngine.Object)
					continue;
				if (field.Name.IndexOf("emplate", StringComparison.Ordinal) < 0 && field.Name.IndexOf("empalte", StringComparison.Ordinal) < 0)
					continue;
				GameObject prefab = StandInPlayer.CreatePrefab(field.Name);
				Component template = SceneFiller.Add(prefab, field.FieldType);
				new SceneFiller().Fill(template, 1);
				field.SetValue(ability, template);
			}
		}

		static void FillBoosts(BoostsManager manager)
		{
			if (manager.GetComponentsInChildren<BoostBase>(true).Length > 0)
				return;
			foreach (object[] boost in Boosts)
			{
				string id = (string)boost[0];
				Component template = Child(manager.gameObject, id).AddComponent((Type)boost[1]);
				Set(template, "id", id);
				Set(template, "boostName", "boost_name_" + id);
				Set(template, "boostDescription", "boost_description_" + id);
				Set(template, "iconName", id + "_icon");
				object[] values = (object[])boost[2];
				for (int i = 0; i < values.Length; i += 2)
					Set(template, (string)values[i], values[i + 1]);
			}
		}

		/// <summary>
		/// The start stage panel's booster slots, one a boost: booster1Btn.. picks (or drops) that boost for the game.
		/// </summary>
		static void FillBoosters(StartStagePanelControl panel)
		{
			Array existing = (Array)Get(panel, "boosters");
			if (existing != null && existing.Length > 0)
				return;
			var boosters = new BoosterControl[Boosts.Length];
			for (int i = 0; i < boosters.Length; i++)
			{
				GameObject slot = Child(panel.gameObject, "booster" + (i + 1));
				boosters[i] = new BoosterControl();
				GameObject selector = Child(slot, "selector");
				selector.AddComponent<UIWidget>();
				Set(boosters[i], "selector", selector);
				GameObject button = Child(slot, "booster" + (i + 1) + "Btn");
				button.AddComponent<UISprite>();
				button.AddComponent<BoxCollider>();
				Set(boosters[i], "btn", button.AddComponent<UIButton>());
				Set(boosters[i], "count", Child(slot, "count").AddComponent<UILabel>());
				Set(boosters[i], "title", Child(slot, "title").AddComponent<UILabel>());
				Set(boosters[i], "icon", Child(slot, "icon").AddComponent<UISprite>());
				Set(boosters[i], "staticStatePivot", Child(slot, "staticStatePivot").transform);
				GameObject active = Child(slot, "activeStatePivot");
				active.transform.localPosition = new Vector3(0f, 0.1f, 0f);
				Set(boosters[i], "activeStatePivot", active.transform);
			}
			Set(panel, "boosters", boosters);
		}

		#endregion

		#region User interface

		/// <summary>
		/// The HUD's ability buttons and bottle/scroll buttons.
		/// </summary>
		static void FillHud(SceneFiller filler, HUDPanelControl hud)
		{
			if (hud.GetComponentInChildren<AbilitiesPanelControl>(true) != null)
				return;
			AbilitiesPanelControl abilities = Child(hud.gameObject, "abilitiesPanel").AddComponent<AbilitiesPanelControl>();
			var buttons = new List<AbilityButton>();
			for (int i = 1; i <= AbilityButtons; i++)
			{
				AbilityButton button = Child(abilities.gameObject, "abilitySlot" + i).AddComponent<AbilityButton>();
				button.gameObject.AddComponent<UIWidget>();
				GameObject body = Child(button.gameObject, "ability" + i + "Btn");
				body.AddComponent<UISprite>();
				body.AddComponent<BoxCollider>();
				Set(button, "bodyBtn", body.AddComponent<UIButton>());
				Child(button.gameObject, "manaIdentifier").AddComponent<UIWidget>();
				Set(button, "manaIdentifier", button.transform.Find("manaIdentifier").gameObject);
				Set(button, "lockPrg", Progress(filler, button.gameObject));
				filler.Fill(button, 2);
				buttons.Add(button);
			}
			Set(abilities, "abilites", buttons);
			filler.Fill(abilities, 2);

			ThingsPanelControl things = Child(hud.gameObject, "thingsPanel").AddComponent<ThingsPanelControl>();
			var thingButtons = new List<ThingButton>();
			for (int i = 1; i <= ThingButtons; i++)
			{
				ThingButton button = Child(things.gameObject, "thingSlot" + i).AddComponent<ThingButton>();
				GameObject body = Child(button.gameObject, "thing" + i + "Btn");
				body.AddComponent<UISprite>();
				body.AddComponent<BoxCollider>();
				Set(button, "button", body.AddComponent<UIButton>());
				Set(button, "iconSpr", Child(button.gameObject, "icon").AddComponent<UISprite>());
				Set(button, "amountLbl", Child(button.gameObject, "amount").AddComponent<UILabel>());
				Set(button, "progress", Progress(filler, button.gameObject));
				filler.Fill(button, 2);
				thingButtons.Add(button);
			}
			Set(things, "buttons", thingButtons);
		}

		static ProgressControl Progress(SceneFiller filler, GameObject owner)
		{
			ProgressControl progress = Child(owner, "lockPrg").AddComponent<ProgressControl>();
			progress.gameObject.AddComponent<UIWidget>();
			filler.Fill(progress, 2);
			return progress;
		}

		/// <summary>
		/// A talent tree's node buttons (the same node ids for every hero), each with its icon; and its description's
		/// parts.
		/// </summary>
		static void FillTalentTree(SceneFiller filler, Component tree, string field)
		{
			var buttons = (List<TalentTreeAbilityParameterButton>)Get(tree, field);
			if (buttons != null && buttons.Count > 0)
				return;
			buttons = new List<TalentTreeAbilityParameterButton>();
			for (int i = 0; i < 4; i++)
			{
				foreach (string node in new[] { "ability" + i, "ability" + i + "_1" })
				{
					GameObject go = Child(tree.gameObject, "talent_" + node);
					go.AddComponent<UIWidget>();
					go.AddComponent<BoxCollider>();
					TalentTreeAbilityParameterIcon icon = go.AddComponent<TalentTreeAbilityParameterIcon>();
					Own(filler, icon, 0, 2);
					Set(icon, "connectorParts", new UISprite[0]);
					TalentTreeAbilityParameterButton button = go.AddComponent<TalentTreeAbilityParameterButton>();
					Set(button, "nodeId", node);
					Set(button, "nameLbl", Child(go, "name").AddComponent<UILabel>());
					buttons.Add(button);
				}
			}
			Set(tree, field, buttons);
			Component description = (Component)(FindField(tree, "parameterDescription") ?? FindField(tree, "description")).GetValue(tree);
			if (!(description as UnityEngine.Object))
			{
				FieldInfo descriptionField = FindField(tree, "parameterDescription") ?? FindField(tree, "description");
				description = SceneFiller.Add(Child(tree.gameObject, descriptionField.Name), descriptionField.FieldType);
				descriptionField.SetValue(tree, description);
			}
			if (description.GetComponent<UIWidget>() == null)
				description.gameObject.AddComponent<UIWidget>();
			Own(filler, description, 0, 2);
			// A toggle that moves a widget's anchors stands on that widget.
			foreach (AncherToggle toggle in description.GetComponentsInChildren<AncherToggle>(true))
				if (toggle.GetComponent<UIWidget>() == null)
					toggle.gameObject.AddComponent<UIWidget>();
			foreach (string button in new[] { "upgradeBtn", "backBtn" })
			{
				Component control = (Component)Get(description, button);
				if (control != null && control.GetComponent<Collider>() == null)
					control.gameObject.AddComponent<BoxCollider>();
			}
			FieldInfo close = FindField(tree, "closeButton") ?? FindField(tree, "backBtn");
			if (close.GetValue(tree) as UnityEngine.Object == null)
			{
				GameObject go = Child(tree.gameObject, "closeTalentTreeBtn");
				go.AddComponent<BoxCollider>();
				close.SetValue(tree, go.AddComponent<UIEventListener>());
			}
		}

		/// <summary>
		/// A list of the hero's shown effects (abilities, boosts, things): the item it clones a effect, the talent tree's
		/// with the effect's name, the HUD's an icon.
		/// </summary>
		static void FillEffects(SceneFiller filler, DisplayedEffectsPanelControl panel)
		{
			if (Get(panel, "itemTemplate") as UnityEngine.Object)
				return;
			bool inTree = false;
			for (Transform t = panel.transform; t != null; t = t.parent)
				inTree |= t.GetComponent<TalentTreePanelControl>() != null;
			GameObject prefab = StandInPlayer.CreatePrefab("effectItem");
			Component item = prefab.AddComponent(inTree ? typeof(TalentTreeDisplayedEffectsPanelItem) : typeof(HudDisplayedEffectsPanelItem));
			Set(item, "iconSprt", Child(prefab, "icon").AddComponent<UISprite>());
			if (inTree)
				Set(item, "nameLbl", Child(prefab, "name").AddComponent<UILabel>());
			Set(panel, "itemTemplate", item);
		}

		#endregion

		#region Log

		static readonly Dictionary<GamePerson, int> healthBefore = new Dictionary<GamePerson, int>();

		/// <summary>
		/// Tells on the console what the player's abilities, bottles, scrolls, talents and boosts do.
		/// </summary>
		static void Log()
		{
			AbilitiesManager.OnAbilityAnimationStarted += delegate(AbilityBase ability, Hero hero)
			{
				Snapshot();
			};
			AbilitiesManager.OnAbilitySelected += delegate(AbilityBase ability, Hero hero)
			{
				if (ability == null || hero == null)
					return;
				Snapshot();
				Console.WriteLine("Ability {0} of {1} selected: touch its target", ability.Id, hero.Type);
			};
			AbilitiesManager.OnAbilityActivated += delegate(AbilityBase ability, Hero hero)
			{
				if (ability == null || hero == null)
					return;
				AbilityCooldownBase cooldown = ability as AbilityCooldownBase;
				Console.WriteLine("Ability {0} of {1} used: mana {2}/{3}{4}", ability.Id, hero.Type, hero.Mana, hero.MaxMana,
					cooldown != null && cooldown.CooldownTimer.IsStarted ? ", cooling down" : string.Empty);
				Effects(hero);
			};
			AbilitiesManager.OnAbilityLevelChanged += delegate(AbilityBase ability, Hero hero)
			{
				if (ability == null || hero == null)
					return;
				Console.WriteLine("Talent {0} of {1}: level {2}; free points {3}", ability.Id, hero.Type, ability.LevelSum, hero.UpgradeFreePoints);
			};
			ThingBottle.OnUseThingBottle += delegate(ThingBottle bottle)
			{
				Snapshot();
			};
			// A scroll's effects lie on the enemies.
			ThingScroll.OnUseThingScroll += delegate(ThingScroll scroll)
			{
				foreach (Enemy enemy in EnemyManager.Instance.EnemiesInGame.Where(e => e.Effects.Length > 0))
					Console.WriteLine("  Enemy {0} effects: {1}", LevelScene.Name(enemy), string.Join(", ", enemy.Effects.Select(e => e.GetType().Name)));
			};
			HeroManager.OnHeroSpawned += delegate(Hero hero)
			{
				if (hero.Boosts.Length > 0)
					Console.WriteLine("Hero {0} plays with boosts: {1}", hero.Type, string.Join(", ", hero.Boosts.Select(b => b.Id)));
				hero.OnThingsChanged += delegate(Hero owner)
				{
					Effects(owner);
				};
			};
		}

		static void Snapshot()
		{
			healthBefore.Clear();
			foreach (Enemy enemy in EnemyManager.Instance.EnemiesInGame)
				healthBefore[enemy] = enemy.Health;
			if (HeroManager.CurrentHero != null)
				healthBefore[HeroManager.CurrentHero] = HeroManager.CurrentHero.Health;
		}

		/// <summary>
		/// The changes since the ability started or the bottle was opened: health of enemies and of the hero, the hero's
		/// shown effects.
		/// </summary>
		static void Effects(Hero hero)
		{
			foreach (KeyValuePair<GamePerson, int> before in healthBefore)
			{
				GamePerson person = before.Key;
				if (person && person.Health != before.Value)
					Console.WriteLine("  {0} health {1} -> {2}{3}", person is Hero ? "Hero " + hero.Type : "Enemy " + person.Parent.name.Replace("(Clone)", string.Empty) + " " + person.name.Split(' ').Last(),
						before.Value, person.Health, person.IsDeath ? " (killed)" : string.Empty);
			}
			healthBefore.Clear();
			// With the effects the panel doesn't show (a bottle's acceleration or attack).
			string[] effects = hero.DisplayedEffects.Where(e => e.EffectIsActive).Select(e => e.EffectName)
				.Concat(hero.Effects.Where(e => !(e is IDisplayedEffect)).Select(e => e.GetType().Name)).ToArray();
			if (effects.Length > 0)
				Console.WriteLine("  Hero {0} effects: {1}", hero.Type, string.Join(", ", effects));
		}

		#endregion

		#region Helpers

		#endregion
	}
}
