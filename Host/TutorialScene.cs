using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// The tutorial as the adventure level scenes hold it: a TutorialManager with the comics shown at its start, the
	/// quest title label and one set for each part (stages 1 to 4 of episode 1), each set its tutorial wave presets and
	/// its quests in order, with the scene objects they point at (the portal with its trigger and lit path, the camera's
	/// fly-over points, the altar's path).
	/// Part 1 (stage 1): walk to the portal, fight the first wave, defend the altar from the second.
	/// Part 2 (stage 2): fight a wave, watch the next one come. Part 3 (stage 3): the trolls at their portal, watch the
	/// next wave come, the boss behind the barrier. Part 4 (stage 4): two waves in turn.
	/// The Host tells on the console each quest as it starts and ends, where the portal shows on the screen, where the
	/// enemies left stand once a quest ends (the cut scenes move the camera), and the end of the part; a quest's dialog
	/// is answered with `click okButton`.
	/// </summary>
	public static class TutorialScene
	{
		public static readonly Vector3 PortalPosition = new Vector3(10f, 0f, -4f);
		static readonly Vector3[] FlyOver = { new Vector3(16f, 0f, 0f), new Vector3(24f, 0f, 0f) };
		static readonly Vector3 AltarView = new Vector3(18f, 0f, 0f);
		// The waves of each part; part 3's second wave brings the boss.
		static readonly string[][] Presets =
		{
			new[] { "tutorial_1", "tutorial_2" }, new[] { "tutorial_1", "tutorial_2" }, new[] { "tutorial_1", "tutorial_3" }, new[] { "tutorial_1", "tutorial_2" }
		};

		/// <summary>
		/// Called by the scene filler once the roots of a scene are made and filled, before they wake; only the
		/// adventure levels hold the tutorial.
		/// </summary>
		public static void Prepare(SceneFiller filler, GameObject holder)
		{
			AdventureModeManager adventure = holder.GetComponentInChildren<AdventureModeManager>(true);
			if (adventure == null || !StandInPlayer.SceneName.StartsWith("Level_", StringComparison.Ordinal))
				return;
			GameObject root = Child(holder, "TutorialManager");
			TutorialManager manager = root.AddComponent<TutorialManager>();
			HUDPanelControl hud = Hud(holder);
			SpawnPoint spawn = holder.GetComponentsInChildren<SpawnPoint>(true).First();

			GameObject title = Child(root, "questTitleLbl");
			title.SetActive(false);
			Set(manager, "questTitleLbl", title.AddComponent<UILabel>());
			Set(manager, "waveIdentifiers", new GameObject[0]);
			Set(manager, "comics", Comics(filler, holder));

			Type setType = typeof(TutorialManager).GetNestedType("TutoriaSet", BindingFlags.NonPublic);
			Array sets = Array.CreateInstance(setType, 4);
			var parts = new List<TutorialQuest[]>
			{
				new TutorialQuest[] { Portal(root, 1), KillWave(root, 1), Defend(root, 1, adventure.Altar, spawn, hud) },
				new TutorialQuest[] { Simple(root, 2, 1), CutScene(root, 2, hud) },
				new TutorialQuest[] { Trolls(root, 3, hud), CutScene(root, 3, hud), Boss(root, 3) },
				new TutorialQuest[] { Simple(root, 4, 1), Simple(root, 4, 2) }
			};
			for (int part = 0; part < parts.Count; part++)
			{
				object set = Activator.CreateInstance(setType, true);
				Set(set, "wavePresets", Presets[part].ToArray());
				Set(set, "quests", parts[part]);
				sets.SetValue(set, part);
				foreach (TutorialQuest quest in parts[part])
					quest.OnQuestDone += delegate(TutorialQuest done)
					{
						Console.WriteLine("Tutorial quest {0} done", done.Id);
						// The cut scenes move the camera: where the enemies left standing show now.
						foreach (Enemy enemy in EnemyManager.Instance.EnemiesInGame.Where(e => !e.IsDeath))
						{
							Vector3 screen = Camera.main.WorldToScreenPoint(enemy.Position);
							Console.WriteLine("Enemy {0} {1} stands at {2}, screen ({3:0} {4:0})", enemy.Parent.name.Replace("(Clone)", string.Empty), enemy.name.Split(' ').Last(), enemy.Position, screen.x, screen.y);
						}
					};
			}
			Set(manager, "sets", sets);
			Log(manager);
		}

		static HUDPanelControl Hud(GameObject holder)
		{
			// The layout that UIGameManager keeps for this screen.
			UIGameManager ui = holder.GetComponentInChildren<UIGameManager>(true);
			GamePanels phone = (GamePanels)Get(ui, "panelsForPhone");
			GamePanels tablet = (GamePanels)Get(ui, "panelsForTablet");
			GamePanels panels = UIManager.ScreenOfMobile ? (phone ?? tablet) : (tablet ?? phone);
			return (HUDPanelControl)Get(panels.GamePanel, "hudPanel");
		}

		/// <summary>
		/// The comics: three pictures one after another (a tap skips one's wait), then the panel hides by itself or on a tap
		/// on its background.
		/// </summary>
		static ComicsPanelControl Comics(SceneFiller filler, GameObject holder)
		{
			UIGameManager ui = holder.GetComponentInChildren<UIGameManager>(true);
			GameObject go = Child(ui.gameObject, "comicsPanel");
			go.SetActive(false);
			go.AddComponent<UIPanel>();
			ComicsPanelControl comics = go.AddComponent<ComicsPanelControl>();
			GameObject background = Child(go, "comicsBackground");
			background.AddComponent<BoxCollider>();
			var images = new List<TweensPlayer>();
			for (int i = 1; i <= 3; i++)
			{
				GameObject image = Child(go, "comicsImage" + i);
				image.SetActive(false);
				image.AddComponent<UISprite>();
				image.AddComponent<BoxCollider>();
				images.Add(image.AddComponent<TweensPlayer>());
			}
			Set(comics, "background", background);
			Set(comics, "images", images);
			Set(comics, "showImageDuration", 1.5f);
			Set(comics, "animateDuration", 0.5f);
			Set(comics, "showAllImagesDuration", 2f);
			// Shown by the tutorial as the level starts, so its own Start doesn't hide it.
			Set(comics, "hideAtStart", false);
			return comics;
		}

		#region Quests

		static T Quest<T>(GameObject root, int part, string key) where T : TutorialQuest
		{
			GameObject go = Child(root, string.Format("Part{0}_{1}", part, typeof(T).Name));
			T quest = go.AddComponent<T>();
			string id = string.Format("tutorial_{0}_{1}", part, key);
			Set(quest, "id", id);
			Set(quest, "title", id + "_title");
			Set(quest, "info", id + "_info");
			Set(quest, "personName", "tutorial_person");
			Set(quest, "iconName", "tutorial_icon");
			return quest;
		}

		static GoToPortalQuest Portal(GameObject root, int part)
		{
			GoToPortalQuest quest = Quest<GoToPortalQuest>(root, part, "portal");
			Transform portal = Child(quest.gameObject, "portalPoint").transform;
			portal.position = PortalPosition;
			// The portal's trigger: it feels the hero's body walking in.
			GameObject sensor = Child(quest.gameObject, "sensor");
			sensor.transform.position = PortalPosition;
			BoxCollider box = sensor.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(3f, 3f, 3f);
			sensor.AddComponent<Rigidbody>().isKinematic = true;
			CollisionTrigger trigger = sensor.AddComponent<CollisionTrigger>();
			Set(trigger, "detectByMask", (LayerMask)(1 << LayerMask.NameToLayer("Hero")));
			Set(quest, "portalPoint", portal);
			Set(quest, "sensor", trigger);
			Set(quest, "path", Path(quest.gameObject, LevelScene.HeroSpawn, PortalPosition));
			return quest;
		}

		static KillWaveQuest KillWave(GameObject root, int part)
		{
			KillWaveQuest quest = Quest<KillWaveQuest>(root, part, "wave");
			Set(quest, "points", FlyOver.Select((p, i) => Point(quest.gameObject, "point" + i, p)).ToArray());
			CutSceneSpeed(quest);
			return quest;
		}

		static DefendBaseQuest Defend(GameObject root, int part, AltarHero altar, SpawnPoint spawn, HUDPanelControl hud)
		{
			DefendBaseQuest quest = Quest<DefendBaseQuest>(root, part, "altar");
			Set(quest, "path", Path(quest.gameObject, LevelScene.HeroSpawn, LevelScene.AltarPosition));
			Set(quest, "altar", altar);
			Set(quest, "spawnPoint", spawn);
			Set(quest, "cameraDestination", Point(quest.gameObject, "cameraDestination", AltarView));
			Set(quest, "retryInfo", "tutorial_1_altar_retry");
			Set(quest, "hudPanel", hud);
			CutSceneSpeed(quest);
			return quest;
		}

		static KillSimpleWaveQuest Simple(GameObject root, int part, int number)
		{
			return Quest<KillSimpleWaveQuest>(root, part, "wave" + number);
		}

		static ShowCutSceneQuest CutScene(GameObject root, int part, HUDPanelControl hud)
		{
			ShowCutSceneQuest quest = Quest<ShowCutSceneQuest>(root, part, "cutscene");
			Set(quest, "points", FlyOver.Select((p, i) => Point(quest.gameObject, "point" + i, p)).ToArray());
			Set(quest, "hudPanel", hud);
			CutSceneSpeed(quest);
			return quest;
		}

		static KillTrollsQuest Trolls(GameObject root, int part, HUDPanelControl hud)
		{
			KillTrollsQuest quest = Quest<KillTrollsQuest>(root, part, "trolls");
			Set(quest, "portalPoint", Point(quest.gameObject, "portalPoint", LevelScene.EnemySpawn));
			Set(quest, "hudPanel", hud);
			CutSceneSpeed(quest);
			return quest;
		}

		static KillTrollBossQuest Boss(GameObject root, int part)
		{
			KillTrollBossQuest quest = Quest<KillTrollBossQuest>(root, part, "boss");
			Set(quest, "path", Path(quest.gameObject, LevelScene.HeroSpawn, LevelScene.EnemySpawn));
			// The barrier that keeps the hero from the boss until the dialog is read.
			GameObject limit = Child(quest.gameObject, "limitMove");
			limit.transform.position = new Vector3(14f, 0f, 0f);
			limit.AddComponent<BoxCollider>().size = new Vector3(1f, 3f, 20f);
			Set(quest, "limitMove", limit);
			return quest;
		}

		/// <summary>
		/// The camera flies at an even pace, a leg in a second.
		/// </summary>
		static void CutSceneSpeed(TutorialQuest quest)
		{
			Set(quest, "cutSceneSpeedCurve", new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f)));
			Set(quest, "cutSceneSpeed", 1f);
		}

		static Transform Point(GameObject parent, string name, Vector3 position)
		{
			Transform point = Child(parent, name).transform;
			point.position = position;
			return point;
		}

		/// <summary>
		/// A lit path on the ground between two points: a renderer whose material blinks while shown.
		/// </summary>
		static LightingPath Path(GameObject parent, Vector3 from, Vector3 to)
		{
			GameObject go = Child(parent, "path");
			go.transform.position = (from + to) / 2f;
			go.AddComponent<MeshRenderer>().material = new Material();
			go.SetActive(false);
			return go.AddComponent<LightingPath>();
		}

		#endregion

		/// <summary>
		/// Tells on the console the quests as they start and the end of the part (each quest's end is told from its own
		/// event, before the next quest starts).
		/// </summary>
		static void Log(TutorialManager manager)
		{
			manager.OnQuestActivated += delegate
			{
				TutorialQuest quest = manager.CurrentQuest;
				Console.WriteLine("Tutorial part {0}, quest {1} ({2}): {3} - {4}", TutorialManager.TutorialNumber + 1, quest.Id, quest.GetType().Name, quest.Title, quest.Info);
				if (quest is GoToPortalQuest && Camera.main != null)
				{
					Vector3 screen = Camera.main.WorldToScreenPoint(PortalPosition);
					Console.WriteLine("Portal at {0}, screen ({1:0} {2:0})", PortalPosition, screen.x, screen.y);
				}
			};
			manager.OnTutorialDone += delegate
			{
				Console.WriteLine("Tutorial part {0} done", TutorialManager.TutorialNumber + 1);
			};
		}

	}
}
