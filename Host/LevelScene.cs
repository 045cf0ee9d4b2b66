using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Apex.Steering;
using Apex.Steering.Components;
using Apex.Units;
using Apex.WorldGeometry;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// What a level scene file and the character prefabs hold: the game mode, the config paths, the ground the player
	/// taps, the camera rig, the route with its spawn point, the altar, the hero list, the dialog templates, and the
	/// enemy and hero models that the code loads by Resources path (EnemyModels/NAME, HeroModels/NAME), each with its
	/// body, movement proxy, sensors, behaviour tree (Resources/AI) and animator controller.
	/// </summary>
	public static class LevelScene
	{
		/// <summary>
		/// Where the hero appears, the altar stands and the enemies come from (world x grows towards the top of the screen).
		/// </summary>
		public static readonly Vector3 HeroSpawn = new Vector3(0f, 0f, 0f);
		public static readonly Vector3 AltarPosition = new Vector3(-6f, 0f, 0f);
		public static readonly Vector3 EnemySpawn = new Vector3(24f, 0f, 0f);

		static readonly Vector3[] RoutePoints =
		{
			new Vector3(22f, 0f, 0f), new Vector3(12f, 0f, 2f), new Vector3(2f, 0f, 0f), new Vector3(-4f, 0f, 0f)
		};

		/// <summary>
		/// Called by the scene filler once the roots of a scene are made and filled, before they wake.
		/// </summary>
		public static void Prepare(SceneFiller filler, GameObject holder)
		{
			if (!StandInPlayer.SceneName.StartsWith("Level_", StringComparison.Ordinal) && StandInPlayer.SceneName != MultiplayerScene.Name && StandInPlayer.SceneName != CooperativeScene.Name)
				return;
			UsePrefabs(Model);

			GameModeManager mode = Root<GameModeManager>(filler, holder);
			if (Find<AdventureModeManager>(holder) != null)
				Set(mode, "currentMode", GameModeEnum.Adventure);
			if (Find<WavesManager>(holder) != null)
				Set(Find<WavesManager>(holder), "wavesScenarioPath", "waves_scenario");
			Set(Find<NeutralsManager>(holder), "neutralPresetsPath", "neutral_presets");
			StorePricesManager prices = Root<StorePricesManager>(filler, holder);
			if (prices.GetComponent<StoreHeroRespawnPrice>() == null)
				Set(prices.gameObject.AddComponent<StoreHeroRespawnPrice>(), "id", "hero_respawn");
			Set(Find<RespawnHeroManager>(holder), "priceId", "hero_respawn");
			InfoBars(Root<GamePersonInfoPanelControl>(filler, holder));

			Ground(holder);
			CameraRig(Find<CameraManager>(holder));
			Set(Find<InputManager>(holder), "mask", (LayerMask)(1 << LayerMask.NameToLayer("Navigation") | 1 << LayerMask.NameToLayer("Enemy")));
			RouteAndSpawn(holder);
			Find<HeroManager>(holder).transform.Find("spawnPoint").position = HeroSpawn;
			Altar(Find<AltarHero>(holder));
			Dialogs(Find<DialogWindowManager>(holder));
			Set(Find<DropChestsManager>(holder), "chestTemplate", ChestModel());
			foreach (EndGamePanel panel in holder.GetComponentsInChildren<EndGamePanel>(true))
				EndPanel(panel);
			if (Find<AdventureModeManager>(holder) != null)
				ResultPanels(filler, Find<GamePanels>(holder), typeof(EndGamePanel));
			// Each play effect (tap, money, level up, revival...) shows a particle system of one second.
			foreach (GamePlayEffect effect in Find<GamePlayEffectsManager>(holder).GetComponentsInChildren<GamePlayEffect>(true))
			{
				var particles = (List<ParticleSystem>)Get(effect, "particles");
				if (particles.Count == 0)
				{
					ParticleSystem system = Child(effect.gameObject, "particles").AddComponent<ParticleSystem>();
					system.duration = 1f;
					particles.Add(system);
				}
			}
			// The hero's effects list on the HUD lies deeper than the filler goes.
			foreach (DisplayedEffectsPanelControl effects in holder.GetComponentsInChildren<DisplayedEffectsPanelControl>(true))
				filler.Fill(effects, 0);
			if (Find<AdventureModeManager>(holder) != null)
				StartsLast(filler, Find<AdventureModeManager>(holder));
			Log();
		}

		/// <summary>
		/// Where a world point shows on the screen (for the touch command).
		/// </summary>
		static string Screen(Vector3 position)
		{
			Vector3 point = Camera.main.WorldToScreenPoint(position);
			return string.Format("({0:0} {1:0})", point.x, point.y);
		}

		internal static string Name(GamePerson person)
		{
			return person.Parent.name.Replace("(Clone)", string.Empty) + " " + person.name.Split(' ').Last();
		}

		/// <summary>
		/// The project's script order: the adventure manager, whose Start may start the game at once (when the
		/// tutorial's stage is played), starts after the managers that listen for the game's start.
		/// </summary>
		static void StartsLast(SceneFiller filler, AdventureModeManager adventure)
		{
			GameObject go = adventure.gameObject;
			AltarHero altar = adventure.Altar;
			UnityEngine.Object.DestroyImmediate(adventure);
			adventure = go.AddComponent<AdventureModeManager>();
			Set(adventure, "altar", altar);
			filler.Fill(adventure, 0);
		}

		/// <summary>
		/// Tells on the console what happens in the battle: waves, spawns, kills, the hero's deaths and respawns, the result.
		/// </summary>
		static void Log()
		{
			WavesManager.OnStartWave += delegate(Wave wave)
			{
				Console.WriteLine("Wave {0}/{1} started: {2} enemies", WavesManager.Instance.ActivatedWaveNumber, WavesManager.Instance.WavesCount, wave.CountOfEnemies);
			};
			WavesManager.OnEndWave += delegate(Wave wave)
			{
				Console.WriteLine("Wave {0}/{1} cleared", WavesManager.Instance.ActivatedWaveNumber, WavesManager.Instance.WavesCount);
			};
			WavesManager.OnSpawnEnemy += delegate(Wave wave, GamePerson enemy)
			{
				Console.WriteLine("Enemy {0} spawned at {1}, screen {2}", Name(enemy), enemy.Position, Screen(enemy.Position));
			};
			EnemyManager.OnEnemyKilled += delegate(Enemy enemy)
			{
				Console.WriteLine("Enemy {0} killed; gold {1}, hero experience {2}", Name(enemy), PlayersManager.Instance.Gold, HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.GettedExperience);
			};
			// Each enemy's attack is told once a target, with where the enemy stands on the screen (a tap there chases it).
			var targets = new Dictionary<Enemy, GamePerson>();
			EnemyManager.OnEnemyStartAttackAnimation += delegate(Enemy enemy, AttackTypeEnum type)
			{
				GamePerson target;
				if (enemy.LastTarget == null || (targets.TryGetValue(enemy, out target) && target == enemy.LastTarget))
					return;
				targets[enemy] = enemy.LastTarget;
				Console.WriteLine("Enemy {0} attacks the {1} from screen {2}", Name(enemy), enemy.LastTarget.PersonType, Screen(enemy.Position));
			};
			HeroManager.OnHeroSpawned += delegate(Hero hero)
			{
				Console.WriteLine("Hero {0} spawned at {1}, screen {2} (health {3})", hero.Type, hero.Position, Screen(hero.Position), hero.Health);
			};
			HeroManager.OnHeroKilled += delegate(Hero hero)
			{
				Console.WriteLine("Hero {0} died", hero.Type);
			};
			HeroManager.OnHeroRespawned += delegate(Hero hero)
			{
				Console.WriteLine("Hero {0} respawned at {1}", hero.Type, hero.Position);
			};
			HeroManager.OnHeroMoveToChanged += delegate(Hero hero, Vector3 position, float speed)
			{
				Console.WriteLine("Hero {0} walks to {1}", hero.Type, position);
			};
			AltarHero.OnAltarDestroyed += delegate(AltarHero altar)
			{
				Console.WriteLine("Altar destroyed");
			};
			GameManager.OnGameOver += delegate
			{
				RewardContainer reward = AdventureModeManager.DoesInstanceExist() ? AdventureModeManager.Instance.CurrentReward : null;
				if (GameManager.ResultGame == GameResultEnum.Win && reward != null)
					Console.WriteLine("Result: Win; stars {0}; gold +{1}, experience +{2}", string.Join(" ", reward.stars.Select(s => s ? "*" : "-")), reward.awardGold, reward.awardExperience);
				else
					Console.WriteLine("Result: {0}", GameManager.ResultGame);
			};
		}

		#region Scene

		/// <summary>
		/// The ground: one wide collider on the Navigation layer, which the player's taps hit.
		/// </summary>
		static void Ground(GameObject holder)
		{
			GameObject ground = Child(holder, "Ground");
			ground.layer = LayerMask.NameToLayer("Navigation");
			BoxCollider box = ground.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, -0.5f, 0f);
			box.size = new Vector3(200f, 1f, 200f);
		}

		/// <summary>
		/// The camera rig: positionRoot follows the hero, rotationRoot turns, the camera looks down at the ground with
		/// world +x at the top of the screen.
		/// </summary>
		static void CameraRig(CameraManager manager)
		{
			Transform positionRoot = manager.transform.Find("positionRoot");
			Transform rotationRoot = manager.transform.Find("rotationRoot");
			rotationRoot.parent = positionRoot;
			Camera camera = (Camera)Get(manager, "mainCamera");
			camera.transform.parent = rotationRoot;
			camera.gameObject.tag = "MainCamera";
			camera.transform.localPosition = new Vector3(-12f, 16f, 0f);
			camera.transform.localRotation = Quaternion.LookRotation(new Vector3(12f, -16f, 0f), Vector3.right);
			Set(manager, "limitX", new Vector2(-50f, 50f));
			Set(manager, "limitZ", new Vector2(-50f, 50f));
			Set(manager, "space", new Material());
		}

		/// <summary>
		/// The info bar templates over the characters' heads: each a widget, their health bars with foreground and
		/// background sprites, the floating title with its upward position tween.
		/// </summary>
		static void InfoBars(GamePersonInfoPanelControl panel)
		{
			foreach (CachedMonoBehaviour bar in panel.GetComponentsInChildren<CachedMonoBehaviour>(true).Where(b => b.GetType().Name.EndsWith("InfoBar", StringComparison.Ordinal)))
			{
				if (bar.GetComponent<UIWidget>() == null)
					bar.gameObject.AddComponent<UIWidget>();
				foreach (UIProgressBar health in bar.GetComponentsInChildren<UIProgressBar>(true))
				{
					if (health.foregroundWidget == null)
						health.foregroundWidget = Child(health.gameObject, "foreground").AddComponent<UISprite>();
					if (health.backgroundWidget == null)
						health.backgroundWidget = Child(health.gameObject, "background").AddComponent<UISprite>();
				}
			}
			foreach (TitleInfoBar title in panel.GetComponentsInChildren<TitleInfoBar>(true))
			{
				TweensPlayer tweens = (TweensPlayer)Get(title, "tweens");
				PositionTweening rise = tweens.gameObject.AddComponent<PositionTweening>();
				Set(rise, "parameterType", TweeningParameter.Type.Position | TweeningParameter.Type.Y);
				Set(rise, "target", title.transform);
				((List<TweeningParameter>)Get(tweens, "tweens")).Add(rise);
			}
		}

		/// <summary>
		/// The end of a won stage: three stars, each with its icon, goal title, flight to its place in the row and the
		/// title's text effects.
		/// </summary>
		static void EndPanel(EndGamePanel panel)
		{
			var stars = new EndGamePanel.StarControl[AdventureModeManager.NUMBER_OF_STARS];
			var places = new EndGamePanel.FlyStarDestination[stars.Length];
			for (int i = 0; i < stars.Length; i++)
			{
				GameObject star = Child(panel.gameObject, "star" + (i + 1));
				var control = new EndGamePanel.StarControl();
				Set(control, "icon", Sprite(star, "icon"));
				GameObject title = Child(star, "title");
				Set(control, "title", title.AddComponent<UILabel>());
				Set(control, "textEffect", title.AddComponent<ApplyTextEffect>());
				Set(control, "textColorEffect", Child(star, "textColorEffect").AddComponent<TweensPlayer>());
				TweensPlayer fly = Child(star, "flyEffect").AddComponent<TweensPlayer>();
				TransformTweening flight = fly.gameObject.AddComponent<TransformTweening>();
				Set(flight, "parameterType", TweeningParameter.Type.Position | TweeningParameter.Type.Rotation | TweeningParameter.Type.Scale);
				Set(flight, "target", Get(control, "icon") is SpriteToggle ? ((SpriteToggle)Get(control, "icon")).transform : null);
				((List<TweeningParameter>)Get(fly, "tweens")).Add(flight);
				Set(control, "flyEffect", fly);
				stars[i] = control;

				GameObject place = Child(panel.gameObject, "starPlace" + (i + 1));
				places[i] = new EndGamePanel.FlyStarDestination { icon = Sprite(place, "icon"), to = place.transform };
			}
			Set(panel, "star", stars);
			Set(panel, "destinations", places);
		}

		/// <summary>
		/// The end panel shows the won panel or the lost one of the given kind (a stage's has the game's restart and continue
		/// buttons).
		/// </summary>
		public static void ResultPanels(SceneFiller filler, GamePanels panels, Type loseType)
		{
			Component win = (Component)Get(panels, "endGamePanel");
			Component end = SceneFiller.Add(Child(panels.gameObject, "endGamePanel"), typeof(EndGamePanelControl));
			win.transform.parent = end.transform;
			win.name = "winPanel";
			Component lose = SceneFiller.Add(Child(end.gameObject, "losePanel"), loseType);
			filler.Fill(lose, 2);
			Set(end, "winPanel", win);
			Set(end, "losePanel", lose);
			Set(panels, "endGamePanel", end);
		}

		static SpriteToggle Sprite(GameObject parent, string name)
		{
			GameObject icon = Child(parent, name);
			icon.AddComponent<UISprite>();
			return icon.AddComponent<SpriteToggle>();
		}

		/// <summary>
		/// Route 1 from the enemies' spawn point to the altar.
		/// </summary>
		static void RouteAndSpawn(GameObject holder)
		{
			GameObject routeObject = Child(holder, "Route_1");
			var points = new List<ControlPoint>();
			for (int i = 0; i < RoutePoints.Length; i++)
			{
				GameObject point = Child(routeObject, "point" + i);
				point.transform.position = RoutePoints[i];
				ControlPoint control = point.AddComponent<ControlPoint>();
				Set(control, "randomRange", 1f);
				points.Add(control);
			}
			Route route = routeObject.AddComponent<Route>();
			Set(route, "points", points);
			Set(route, "routeNumber", 1);

			GameObject spawn = Child(holder, "SpawnPoint_1");
			spawn.transform.position = EnemySpawn;
			Set(spawn.AddComponent<SpawnPoint>(), "routeNumber", 1);
		}

		static void Altar(AltarHero altar)
		{
			altar.transform.position = AltarPosition;
			altar.gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 3f);
			Set(altar, "altarParametersTemplate", Parameters("AltarParameters", typeof(Warrior), 100, 0f, 0f, 0f, 0f, 0));
			Set(altar, "bones", new Transform[0]);
			Set(altar, "meshes", new GameObject[0]);
			Set(altar, "particles", new GameObject[0]);
		}

		static readonly Dictionary<Type, DialogWindowType> DialogTypes = new Dictionary<Type, DialogWindowType>
		{
			{ typeof(TutorialDialogWindow), DialogWindowType.TutorialDialog },
			{ typeof(ShopDialogWindow), DialogWindowType.ShopDialog },
			{ typeof(StartDialogWindow), DialogWindowType.StartDialog },
			{ typeof(DailyQuestDialogWindow), DialogWindowType.DailyQuestDialog },
			{ typeof(WaveInfoDialogWindow), DialogWindowType.WavePassedDialog },
			{ typeof(ShopBuyNotEnoughRuneControl), DialogWindowType.ShopNotEnoughRune }
		};

		/// <summary>
		/// Each dialog template knows its type, fades as a widget and has colliders on its buttons.
		/// </summary>
		static void Dialogs(DialogWindowManager manager)
		{
			foreach (DialogWindow window in manager.GetComponentsInChildren<DialogWindow>(true))
			{
				DialogWindowType type;
				if (DialogTypes.TryGetValue(window.GetType(), out type))
					Set(window, "type", type);
				if (window.GetComponent<UIWidget>() == null)
					window.gameObject.AddComponent<UIWidget>();
				foreach (UIButton button in window.GetComponentsInChildren<UIButton>(true))
					if (button.GetComponent<Collider>() == null)
						button.gameObject.AddComponent<BoxCollider>();
			}
		}

		#endregion

		#region Prefabs

		/// <summary>
		/// Enemy, hero and ally hero models for their Resources paths; null for other paths.
		/// </summary>
		static GameObject Model(string path)
		{
			string[] parts = path.Split('/');
			if (parts.Length == 2 && parts[0] == "EnemyModels")
				return EnemyModel(parts[1]);
			if (parts.Length == 2 && parts[0] == "HeroModels")
				return HeroModel(parts[1]);
			if (parts.Length == 2 && parts[0] == "HeroAllyModels")
				return HeroAllyModel(parts[1]);
			return null;
		}

		/// <summary>
		/// An enemy model's values: its kind, class, health, damage, speed, attack speed, view range, attack range.
		/// </summary>
		sealed class EnemyKind
		{
			public Type Person;
			public Type Class;
			public int Health;
			public float Damage;
			public float MoveSpeed;
			public float AttackSpeed;
			public float VisualRange;
			public int AttackRange;
		}

		static readonly Dictionary<string, EnemyKind> Enemies = new Dictionary<string, EnemyKind>
		{
			{ "Goblin", new EnemyKind { Person = typeof(Skeleton), Class = typeof(Warrior), Health = 40, Damage = 6f, MoveSpeed = 3f, AttackSpeed = 1f, VisualRange = 6f } },
			{ "GoblinArcher", new EnemyKind { Person = typeof(Troll), Class = typeof(Range), Health = 30, Damage = 5f, MoveSpeed = 3f, AttackSpeed = 1f, VisualRange = 8f, AttackRange = 6 } },
			{ "Ogre", new EnemyKind { Person = typeof(GigantBoss), Class = typeof(Warrior), Health = 150, Damage = 15f, MoveSpeed = 2.5f, AttackSpeed = 0.8f, VisualRange = 6f } },
			{ "Wolf", new EnemyKind { Person = typeof(Gargoyle), Class = typeof(Warrior), Health = 50, Damage = 8f, MoveSpeed = 4f, AttackSpeed = 1.2f, VisualRange = 8f } }
		};

		static GameObject EnemyModel(string name)
		{
			EnemyKind kind;
			if (!Enemies.TryGetValue(name, out kind))
				return null;
			GameObject root = StandInPlayer.CreatePrefab(name);
			GameObject body = Body(root, kind.Person, typeof(EnemyAnimation), "Enemy", Tree("AI/enemy"), EnemyController(kind.Person));
			Sensor(body, typeof(EnemySensor), "VisibleArea", kind.VisualRange);
			Sensor(body, typeof(EnemySensor), "AttackArea", 4f);
			Set(body.GetComponent<Enemy>(), "selector", Child(body, "selector").transform);
			if (typeof(EnemyBoss).IsAssignableFrom(kind.Person))
			{
				Enemy boss = body.GetComponent<Enemy>();
				Set(boss, "regularHit", new EnemyBoss.HitData());
				Set(boss, "superHit", new EnemyBoss.HitData());
				Set(boss, "superHitNumber", 3);
				foreach (string effect in new[] { "superAttackEffect", "normalAttackEffect" })
					if (boss.GetType().GetField(effect, BindingFlags.Instance | BindingFlags.NonPublic) != null)
						Set(boss, effect, Child(body, effect).AddComponent<ParticleSystem>());
			}
			Agent(root, typeof(EnemyMovementAgent), body);
			TemplateOfEnemy template = root.AddComponent<TemplateOfEnemy>();
			template.Preferences = Parameters(name + "Parameters", kind.Class, kind.Health, kind.Damage, kind.MoveSpeed, kind.AttackSpeed, kind.VisualRange, kind.AttackRange);
			return root;
		}

		/// <summary>
		/// The chest a killed enemy may drop: it opens by itself a moment after it lands.
		/// </summary>
		static GameObject ChestModel()
		{
			GameObject prefab = StandInPlayer.CreatePrefab("GameChest");
			GameChestControl chest = prefab.AddComponent<GameChestControl>();
			Set(chest, "meshes", new[] { Child(prefab, "mesh") });
			Set(chest, "flyEffectId", "chest");
			Set(chest, "delayBeforRunFlyEffect", 1f);
			return prefab;
		}

		static readonly Dictionary<HeroType, Type> HeroClasses = new Dictionary<HeroType, Type>
		{
			{ HeroType.Fox, typeof(FoxHero) }, { HeroType.Hawk, typeof(HawkHero) }, { HeroType.Lion, typeof(LionHero) },
			{ HeroType.Salamander, typeof(SalamanderHero) }, { HeroType.Bear, typeof(BearHero) }, { HeroType.Snake, typeof(SnakeHero) },
			{ HeroType.Crow, typeof(CrowHero) }, { HeroType.Spider, typeof(SpiderHero) }
		};

		static GameObject HeroModel(string name)
		{
			HeroType type;
			if (!Enum.TryParse(name, out type) || !HeroClasses.ContainsKey(type))
				return null;
			GameObject root = StandInPlayer.CreatePrefab(name);
			Type animation = typeof(HeroAnimation).Assembly.GetType(name + "Animation") ?? typeof(HeroAnimation);
			StandInAnimatorController controller = HeroController();
			// The hawk's volley clip (its second ability) cues each of its four shots.
			if (type == HeroType.Hawk)
				controller.Find("Ability_2").AddEvent(0.6f, "AnimCustomTwo").AddEvent(0.7f, "AnimCustomTwo").AddEvent(0.8f, "AnimCustomTwo");
			GameObject body = Body(root, HeroClasses[type], animation, "Hero", Tree("AI/hero"), controller);
			Sensor(body, typeof(HeroSensor), "VisibleZone", 8f);
			Sensor(body, typeof(HeroSensor), "AttackZone", 4f);
			foreach (FieldInfo field in Fields(HeroClasses[type]).Where(f => f.FieldType == typeof(AbilitiesParticleSystem)))
				field.SetValue(body.GetComponent<Hero>(), AbilityScene.Effect(body, field.Name, type));
			Agent(root, typeof(HeroMovementAgent), body);
			return root;
		}

		/// <summary>
		/// The partner's hero in a cooperative match (NAMEHeroAlly): moved and animated by what the other side reports,
		/// so no mind; its ability effects are children of the body (the aura starts off).
		/// </summary>
		static GameObject HeroAllyModel(string name)
		{
			Type ally = typeof(Ally).Assembly.GetType(name + "HeroAlly");
			if (ally == null || !typeof(Ally).IsAssignableFrom(ally))
				return null;
			GameObject root = StandInPlayer.CreatePrefab(name);
			GameObject body = Body(root, ally, typeof(AllyAnimation), "Hero", null, HeroController());
			foreach (FieldInfo field in Fields(ally).Where(f => f.DeclaringType == ally))
				if (field.FieldType == typeof(ParticleSystem))
					field.SetValue(body.GetComponent<Ally>(), Child(body, field.Name).AddComponent<ParticleSystem>());
				else if (field.FieldType == typeof(GameObject))
				{
					GameObject effect = Child(body, field.Name);
					effect.SetActive(false);
					field.SetValue(body.GetComponent<Ally>(), effect);
				}
			Agent(root, typeof(AllyMovementAgent), body);
			return root;
		}

		/// <summary>
		/// A character class prefab with its base values (the per-level values stay at the class's defaults).
		/// </summary>
		static CharacterClass Parameters(string name, Type type, int health, float damage, float moveSpeed, float attackSpeed, float visualRange, int attackRange)
		{
			GameObject prefab = StandInPlayer.CreatePrefab(name);
			CharacterClass parameters = (CharacterClass)prefab.AddComponent(type);
			Set(parameters, "baseMaxHealth", health);
			Set(parameters, "healthCoef", 0);
			Set(parameters, "baseDamage", damage);
			Set(parameters, "baseMoveSpeed", moveSpeed);
			Set(parameters, "baseAttackSpeed", attackSpeed);
			Set(parameters, "visualRange", visualRange);
			if (attackRange > 0)
				Set(parameters, "baseAttackRange", attackRange);
			return parameters;
		}

		/// <summary>
		/// The character's body: its person, animation, animator, mind (when it has a tree) and collider, with the pivots
		/// and mesh it shows.
		/// </summary>
		static GameObject Body(GameObject root, Type person, Type animation, string layer, AIAsset tree, StandInAnimatorController controller)
		{
			GameObject body = Child(root, "body");
			body.layer = LayerMask.NameToLayer(layer);
			body.AddComponent<CapsuleCollider>();
			body.AddComponent<Animator>().runtimeAnimatorController = controller;
			body.AddComponent(animation);
			if (tree != null)
				Set(body.AddComponent<Mind>(), "aiTree", tree);
			GamePerson component = (GamePerson)body.AddComponent(person);
			component.infoBarPivot = Child(body, "infoBarPivot").transform;
			component.titleBarPivot = Child(body, "titleBarPivot").transform;
			Set(component, "shotPivot", Child(body, "shotPivot").transform);
			Set(component, "shadow", Child(body, "shadow").AddComponent<Projector>());
			Set(component, "meshes", new[] { Child(body, "mesh") });
			Set(component, "particles", new GameObject[0]);
			Set(component, "durationAttackAnimation", 1f);
			Set(component, "etalonMoveSpeed", 4f);
			return body;
		}

		static void Sensor(GameObject body, Type type, string name, float range)
		{
			Sensor sensor = (Sensor)Child(body, name).AddComponent(type);
			Set(sensor, "sensorName", name);
			Set(sensor, "range", range);
			((List<Sensor>)Get(body.GetComponent<Mind>(), "sensors")).Add(sensor);
		}

		/// <summary>
		/// The movement agent on the model's root: the body is its avatar, a sibling proxy is what the pathfinder steers.
		/// </summary>
		static void Agent(GameObject root, Type type, GameObject body)
		{
			GameObject proxy = Child(root, "proxy");
			proxy.AddComponent<Rigidbody>();
			proxy.AddComponent<UnitComponent>();
			proxy.AddComponent<OneSpeed>();
			proxy.AddComponent<SteerableUnitComponent>();
			proxy.AddComponent<SteerForPathComponent>();
			proxy.AddComponent<DynamicObstacle>();
			Component agent = root.AddComponent(type);
			Set(agent, "avatar", body.transform);
			Set(agent, "proxy", proxy.transform);
		}

		/// <summary>
		/// A behaviour tree asset read from Resources (one serialized node a line, the main node first).
		/// </summary>
		static AIAsset Tree(string path)
		{
			TextAsset text = Resources.Load<TextAsset>(path);
			AIAsset asset = ScriptableObject.CreateInstance<AIAsset>();
			asset.name = path;
			Set(asset, "serializedNodes", text.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
			return asset;
		}

		#endregion

		#region Animator controllers

		/// <summary>
		/// The states the animation code names (Base Layer.Locomotion, Attack, Ability_1..3, Dead, Stun, Win), their tags
		/// (Locomotion, AttackAnimation, AbilityAnimation, Death), the parameters that move between them (isAttack,
		/// isActivatedAbility with abilityNumber, isDie, isStun, isRestart, win) and the events the code listens to.
		/// </summary>
		static StandInAnimatorController Controller(string attackHitEvent, bool hero = false)
		{
			var c = new StandInAnimatorController();
			c.AddState("Locomotion", "Locomotion", 1f, true).AddEvent(0f, "AnimIdleBegin").AddEvent(1f, "AnimIdleEnd");
			c.AddState("Attack", "AttackAnimation", 1f)
				.AddEvent(0f, "AnimAttackBegin").AddEvent(0.5f, attackHitEvent).AddEvent(1f, "AnimAttackEnd")
				.AddTransition("Locomotion").AfterExitTime(1f);
			for (int number = 1; number <= 3; number++)
			{
				StandInAnimatorController.State ability = c.AddState("Ability_" + number, "AbilityAnimation", 1f);
				ability.AddTransition("Locomotion").AfterExitTime(1f);
				c.Find("Locomotion").AddTransition(ability.Name)
					.When("isActivatedAbility", StandInAnimatorController.ConditionMode.If)
					.When("abilityNumber", StandInAnimatorController.ConditionMode.Equals, number);
			}
			if (hero)
			{
				// A hero's ability N (AttackTypeEnum First..Third) starts its effect, then hits with AnimCustomN (One..Three).
				string[] numbers = { "One", "Two", "Three" }, ordinals = { "First", "Second", "Third" };
				for (int number = 1; number <= 3; number++)
					c.Find("Ability_" + number).AddEvent(0f, "Anim" + ordinals[number - 1] + "AbilityStart")
						.AddEvent(0.5f, "AnimCustom" + numbers[number - 1]).AddEvent(0.5f, "AnimCustom" + numbers[number - 1] + "Effect");
			}
			else
			{
				c.Find("Ability_1").AddEvent(0.5f, "AnimAttackHit").AddEvent(0.5f, "AnimFirstAbilityStart");
				c.Find("Ability_2").AddEvent(0.5f, "AnimCustomOne").AddEvent(0.5f, "AnimCustomOneEffect").AddEvent(0.5f, "AnimSecondAbilityStart");
				c.Find("Ability_3").AddEvent(0.5f, "AnimCustomTwo").AddEvent(0.5f, "AnimThirdAbilityStart");
			}
			c.Find("Locomotion").AddTransition("Attack").When("isAttack", StandInAnimatorController.ConditionMode.If);
			c.AddState("Dead", "Death", 2f).AddEvent(0f, "AnimDeadBegin").AddEvent(1f, "AnimDeadEnd");
			c.AddAnyStateTransition("Dead").When("isDie", StandInAnimatorController.ConditionMode.If);
			c.AddState("Stun", "Stun", 1f, true).AddTransition("Locomotion").When("isStun", StandInAnimatorController.ConditionMode.IfNot);
			c.AddAnyStateTransition("Stun").When("isStun", StandInAnimatorController.ConditionMode.If);
			c.AddAnyStateTransition("Locomotion").When("isRestart", StandInAnimatorController.ConditionMode.If);
			return c;
		}

		public static StandInAnimatorController EnemyController(Type person)
		{
			return Controller("AnimAttackHit");
		}

		public static StandInAnimatorController HeroController()
		{
			StandInAnimatorController c = Controller("AnimAttackHit", true);
			c.AddState("Win", "Win", 5f).AddEvent(0f, "AnimWinBegin");
			c.AddAnyStateTransition("Win").When("win", StandInAnimatorController.ConditionMode.If);
			return c;
		}

		#endregion

		#region Helpers

		#endregion
	}
}
