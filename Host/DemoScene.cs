using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// What the demonstration scene file holds (the heroes and bosses on show, each with its demo animation, effects and
	/// sounds, the target they aim at, the camera's destination) and the debug tools the scenes hold: in the menu the
	/// cheats panel with a button a cheat, the button that opens it and the FPS display; in a level the developer's
	/// Tester on a sprite (it removes itself in its first frame).
	/// </summary>
	public static class DemoScene
	{
		/// <summary>
		/// The demonstration scene's name (LevelLoader maps it to Scenes.Demostration).
		/// </summary>
		public const string Name = "DemonstrationScene";

		public static readonly Type[] Roots =
		{
			typeof(DemonstrationManager), typeof(DemonstrationUIControl), typeof(DemonstrationCameraControl), typeof(LoadingLevelManager)
		};

		/// <summary>
		/// Where the shown person stands, the target it aims at, where the camera starts and where it eases to.
		/// </summary>
		public static readonly Vector3 PivotPlace = new Vector3(0f, 0f, 0f);
		public static readonly Vector3 TargetPlace = new Vector3(0f, 0f, 8f);
		public static readonly Vector3 CameraStart = new Vector3(0f, 12f, -24f);
		public static readonly Vector3 CameraPlace = new Vector3(0f, 4f, -10f);

		/// <summary>
		/// The persons on show, in their list's order: the heroes, then the bosses.
		/// </summary>
		public static readonly string[] Persons = Enum.GetNames(typeof(HeroType)).Where(n => n != "None")
			.Concat(new[] { "Demon", "Mamont", "Poseidon", "Skat" }).ToArray();

		/// <summary>
		/// Called by the scene filler once the roots of a scene are made and filled, before they wake.
		/// </summary>
		public static void Prepare(SceneFiller filler, GameObject holder)
		{
			if (StandInPlayer.SceneName == Name)
				Demonstration(filler, holder);
			else if (StandInPlayer.SceneName == "MenuScene")
				DebugTools(filler, holder);
			else if (StandInPlayer.SceneName.StartsWith("Level_", StringComparison.Ordinal))
				Root<Tester>(filler, holder).gameObject.AddComponent<UISprite>();
		}

		/// <summary>
		/// The sound a person's event plays, as its sound component names it ("Lion" "Attack": LionAttack).
		/// </summary>
		public static string Sound(string person, string action)
		{
			return person + action;
		}

		#region Demonstration

		static void Demonstration(SceneFiller filler, GameObject holder)
		{
			DemonstrationUIControl ui = Find<DemonstrationUIControl>(holder);
			((Transform)Get(ui, "pivotPlace")).position = PivotPlace;

			DemonstrationCameraControl camera = Find<DemonstrationCameraControl>(holder);
			camera.transform.position = CameraStart;
			UnityEngine.Object.DestroyImmediate(((Transform)Get(camera, "destination")).gameObject);
			camera.gameObject.AddComponent<Camera>().tag = "MainCamera";
			GameObject place = Child(holder, "CameraPlace");
			place.transform.position = CameraPlace;
			Set(camera, "destination", place.transform);

			DemoShooter target = Target(holder);
			var persons = (List<Transform>)Get(Find<DemonstrationManager>(holder), "persons");
			for (int i = 0; i < Persons.Length; i++)
			{
				GameObject person = Person(filler, holder, Persons[i], target);
				person.transform.position = new Vector3(-4f * (i + 1), 0f, -6f);
				person.SetActive(false);
				persons.Add(person.transform);
				Log(person.GetComponent<DemoAnimation>());
			}
			Find<DemonstrationManager>(holder).CurrentPersonChanged += delegate(Transform person)
			{
				Console.WriteLine("Showing {0}", person.name);
			};
		}

		/// <summary>
		/// Tells on the console what the person on show does: its abilities, attacks, death and stun as they start, and
		/// whether it walks or stands (from its step and idle sounds' events).
		/// </summary>
		static void Log(DemoAnimation animation)
		{
			string name = animation.name;
			string doing = null;
			Action<string> tell = delegate(string what)
			{
				if (what != doing)
					Console.WriteLine("{0} {1}", name, what);
				doing = what;
			};
			animation.OnFirstAbilityStarted += () => tell("uses ability 1");
			animation.OnSecondAbilityStarted += () => tell("uses ability 2");
			animation.OnThirdAbilityStarted += () => tell("uses ability 3");
			animation.OnAttackStarted += () => tell("attacks");
			animation.OnDeadStarted += () => tell("dies");
			animation.OnStunStarted += () => tell("turns to stone");
			animation.OnStepSound += delegate
			{
				if (animation.CurrentState == State.Walk)
					tell("walks");
			};
			animation.OnIdleSound += delegate
			{
				if (animation.CurrentState == State.Idle)
					tell("stands");
			};
		}

		/// <summary>
		/// The target the shots fly to and the bosses' effects land on: a demo person standing still opposite the pivot.
		/// </summary>
		static DemoShooter Target(GameObject holder)
		{
			GameObject target = Child(holder, "Target");
			target.transform.position = TargetPlace;
			target.AddComponent<Animator>().runtimeAnimatorController = Controller(LevelScene.EnemyController(typeof(DemoShooter)));
			target.AddComponent<DemoAnimation>();
			DemoShooter shooter = target.AddComponent<DemoShooter>();
			Set(shooter, "shotPivot", Child(target, "shotPivot").transform);
			Set(shooter, "shotTemplate", Shot("Shot"));
			Set(shooter, "meshes", new[] { Child(target, "mesh") });
			Set(shooter, "particles", new GameObject[0]);
			return shooter;
		}

		static readonly Dictionary<string, Type> BossClasses = new Dictionary<string, Type>
		{
			{ "Demon", typeof(DemonBoss) }, { "Mamont", typeof(MamontBoss) }, { "Poseidon", typeof(PoseidonBoss) }, { "Skat", typeof(SkatBoss) }
		};

		/// <summary>
		/// A person on show: its animator with the hero's (or the boss's) controller, its demo animation, the effects its
		/// abilities play and the sounds of its animation events.
		/// </summary>
		static GameObject Person(SceneFiller filler, GameObject holder, string name, DemoShooter target)
		{
			GameObject person = Child(holder, name);
			Transform shotPivot = Child(person, "shotPivot").transform;
			shotPivot.localPosition = new Vector3(0f, 1.5f, 0.5f);
			bool hero = !BossClasses.ContainsKey(name);
			person.AddComponent<Animator>().runtimeAnimatorController = Controller(hero ? LevelScene.HeroController() : LevelScene.EnemyController(BossClasses[name]));
			person.AddComponent(name == "Bear" ? typeof(BearDemoAnimation) : typeof(DemoAnimation));

			var effects = new List<Component>();
			switch (name)
			{
				case "Hawk":
					Component hawk = person.AddComponent<DemoHawkAbilityEffects>();
					Set(hawk, "bulletTemplate", Shot("HawkBullet"));
					Set(hawk, "explosiveBulletTemplate", Shot("HawkExplosiveBullet"));
					Set(hawk, "shotPivot", shotPivot);
					Set(hawk, "target", target);
					effects.Add(hawk);
					break;
				case "Salamander":
					Component salamander = person.AddComponent<DemoSalamanderAbilityEffects>();
					Set(salamander, "fireBallTemplate", Shot("SalamanderFireBall"));
					Set(salamander, "meteorsTempalte", MeteorRain());
					Set(salamander, "shotPivot", shotPivot);
					Set(salamander, "target", target);
					effects.Add(salamander);
					break;
				case "Demon":
					effects.Add(person.AddComponent<DemoBossAttackEffect>());
					break;
				case "Mamont":
					Component mamont = person.AddComponent<DemoMamontAbilityEffects>();
					Set(mamont, "target", target.transform);
					effects.Add(mamont);
					break;
				case "Poseidon":
					Component poseidon = person.AddComponent<DemoPoseidonAbilityEffects>();
					Set(poseidon, "target", target.transform);
					effects.Add(poseidon);
					break;
				case "Skat":
					DemoScatAbilitiesEffects skat = person.AddComponent<DemoScatAbilitiesEffects>();
					Set(skat, "target", target);
					Set(skat, "shotPivot", shotPivot);
					Set(skat, "shotTemplate", Shot("SkatShot"));
					Set(skat, "superShotEffect", Shot("SkatSuperShot"));
					Set(skat, "meshes", new[] { Child(person, "mesh") });
					Set(skat, "particles", new GameObject[0]);
					break;
				default:
					effects.Add(person.AddComponent<DemoHeroAbilityEffects>());
					break;
			}
			// The particle systems the effects play: a child each, named after its field.
			foreach (Component effect in effects)
				filler.Fill(effect, 1);
			foreach (ParticleSystem particles in person.GetComponentsInChildren<ParticleSystem>(true))
				OneSecond(particles);

			DemoGamePersonSoundEffect sounds = hero ? person.AddComponent<DemoHeroSoundEffect>() : person.AddComponent<DemoGamePersonSoundEffect>();
			sounds.stepName = Sound(name, "Step");
			sounds.attackName = Sound(name, "Attack");
			sounds.idleName = Sound(name, "Idle");
			sounds.deathName = Sound(name, "Death");
			DemoHeroSoundEffect heroSounds = sounds as DemoHeroSoundEffect;
			if (heroSounds != null)
			{
				heroSounds.levelUpName = Sound(name, "LevelUp");
				heroSounds.firstAbilityName = Sound(name, "Ability1");
				heroSounds.secondAbilityName = Sound(name, "Ability2");
				heroSounds.thirdAbilityName = Sound(name, "Ability3");
			}
			return person;
		}

		/// <summary>
		/// The level's animator controller with the events the demo's effects and sounds listen to: ability N raises
		/// custom call N with its effect and sound (as the heroes' abilities pair them: the first ability on custom call
		/// one...), the attack its sound and the shooter's shot, the locomotion steps and the idle sound, death its sound,
		/// the stun its start.
		/// </summary>
		static StandInAnimatorController Controller(StandInAnimatorController c)
		{
			string[] numbers = { "One", "Two", "Three" };
			for (int n = 1; n <= 3; n++)
			{
				StandInAnimatorController.State ability = c.Find("Ability_" + n);
				ability.Events.RemoveAll(e => e.FunctionName.StartsWith("AnimCustom", StringComparison.Ordinal));
				ability.AddEvent(0.5f, "AnimCustom" + numbers[n - 1]).AddEvent(0.5f, "AnimCustom" + numbers[n - 1] + "Effect").AddEvent(0.1f, "AnimCustom" + numbers[n - 1] + "Sound");
			}
			c.Find("Attack").AddEvent(0.1f, "AnimAttackSound").AddEvent(0.5f, "AnimAttackRunHit");
			c.Find("Locomotion").AddEvent(0.25f, "AnimStep").AddEvent(0.5f, "AnimIdleSound").AddEvent(0.75f, "AnimStep");
			c.Find("Dead").AddEvent(0f, "AnimDeadSound");
			c.Find("Stun").AddEvent(0f, "AnimStunBegin");
			return c;
		}

		/// <summary>
		/// A shot prefab: flies to its target with its flight effect and shows its end effect there.
		/// </summary>
		static DemoShotObject Shot(string name)
		{
			GameObject prefab = StandInPlayer.CreatePrefab(name);
			DemoShotObject shot = prefab.AddComponent<DemoShotObject>();
			foreach (string effect in new[] { "startEffect", "flightEffect", "endEffect" })
				Set(shot, effect, OneSecond(Child(prefab, effect).AddComponent<ParticleSystem>()));
			return shot;
		}

		/// <summary>
		/// The meteor rain prefab: three meteors, each falling to its place and burning there.
		/// </summary>
		static MeteorRainGamePlayEffect MeteorRain()
		{
			GameObject prefab = StandInPlayer.CreatePrefab("MeteorRain");
			var meteors = new List<MeteorGamePlayEffect>();
			for (int i = 0; i < 3; i++)
			{
				GameObject place = Child(prefab, "meteor" + (i + 1));
				place.transform.localPosition = new Vector3(2f * (i - 1), 0f, 0f);
				MeteorGamePlayEffect meteor = place.AddComponent<MeteorGamePlayEffect>();
				GameObject falling = Child(place, "meteorParticle");
				falling.transform.localPosition = new Vector3(0f, 10f, 0f);
				Set(meteor, "meteorParticle", OneSecond(falling.AddComponent<ParticleSystem>()));
				Set(meteor, "burnParticle", OneSecond(Child(place, "burnParticle").AddComponent<ParticleSystem>()));
				meteors.Add(meteor);
			}
			MeteorRainGamePlayEffect rain = prefab.AddComponent<MeteorRainGamePlayEffect>();
			Set(rain, "meteors", meteors);
			return rain;
		}

		static ParticleSystem OneSecond(ParticleSystem particles)
		{
			particles.duration = 1f;
			particles.loop = false;
			return particles;
		}

		#endregion

		#region Debug tools

		/// <summary>
		/// The menu's debug tools: the FPS display (hidden until turned on), the cheats panel (hidden) whose body holds a
		/// button for each cheat, named after it and wired to it as the scene's buttons are, and the button that shows and
		/// hides the panel.
		/// </summary>
		static void DebugTools(SceneFiller filler, GameObject holder)
		{
			Root<FPSdisplay>(filler, holder);
			CheatsPanelControl panel = Root<CheatsPanelControl>(filler, holder);
			GameObject body = (GameObject)Get(panel, "body");
			foreach (MethodInfo cheat in typeof(CheatsPanelControl).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (cheat.Name == "ShowTrigger" || cheat.ReturnType != typeof(void) || cheat.GetParameters().Length > 0)
					continue;
				UIButton button = Button(body, cheat.Name, panel, cheat.Name);
				// The FPS button's title tells what its next press does.
				if (cheat.Name == "ShowFPSTrigger")
					((UILabel)Get(panel, "fpsButtonTile")).transform.parent = button.transform;
			}
			Button(holder, "cheatsBtn", panel, "ShowTrigger");
		}

		static UIButton Button(GameObject parent, string name, CheatsPanelControl panel, string method)
		{
			UIButton button = Child(parent, name).AddComponent<UIButton>();
			button.onClick.Add(new EventDelegate(panel, method));
			return button;
		}

		#endregion

		#region Helpers

		/// <summary>
		/// A root of the scene beside those of the shared list, filled as they are.
		/// </summary>

		#endregion
	}
}
