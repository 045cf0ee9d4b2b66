using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The stand-in for the scene files, which are not written: each scene is the list of root components it holds.
	/// A component's unset serialized references are filled as a scene file would fill them.
	/// </summary>
	public static class GameScenes
	{
		public const string BootScene = "Boot";

		static readonly Type[] Loading = { typeof(LoadingLevelManager), typeof(AtlasesManager), typeof(PlayersManager) };

		static readonly Type[] Menu =
		{
			// The map chests load their saved state before the menu's Start refreshes the map.
			typeof(MapChestsManager), typeof(MenuManager), typeof(UIMenuManager), typeof(GlobalMapPanelControl), typeof(AdventureModeManager), typeof(PlayersManager),
			typeof(RequestManager), typeof(SocketIONetworkConnection), typeof(FacebookManager), typeof(InAppPurchasesManager),
			typeof(StorePricesManager), typeof(ThingsManager), typeof(ShopsManager), typeof(BoostsManager), typeof(DropChestsManager),
			typeof(DailyQuestsManager), typeof(AchievementsManager), typeof(LeaderboardManager),
			typeof(StarQuestsManager), typeof(FirstStartManager), typeof(BuildConfigsManager), typeof(PreloadCSVConfigsManager),
			typeof(DialogWindowManager), typeof(TimerManager), typeof(AtlasesManager), typeof(GameModeManager),
			typeof(LoadingLevelManager), typeof(NotificationManager), typeof(FirstLoginFBControl), typeof(SelectHeroManager), typeof(AbilitiesManager),
			typeof(FriendMapControl)
		};

		static readonly Type[] Level =
		{
			typeof(GameManager), typeof(AdventureModeManager), typeof(WavesManager), typeof(WavePresetsManager), typeof(EnemyManager),
			typeof(NeutralsManager), typeof(HeroManager), typeof(SelectHeroManager), typeof(RespawnHeroManager), typeof(AbilitiesManager),
			typeof(AttackManager), typeof(CastsManager), typeof(SensorsManager), typeof(GamePlayEffectsManager), typeof(DropChestsManager),
			typeof(StarQuestsManager), typeof(StarStatisticsManager), typeof(DailyStatisticsManager), typeof(DifficultyManager),
			typeof(UIGameManager), typeof(CameraManager), typeof(InputManager), typeof(TimerManager), typeof(LoadingLevelManager),
			typeof(PlayersManager), typeof(ThingsManager), typeof(RequestManager), typeof(DialogWindowManager), typeof(AtlasesManager),
			typeof(InAppPurchasesManager), typeof(BoostsManager), typeof(AchievementsManager), typeof(DailyQuestsManager), typeof(NotificationManager)
		};

		static readonly Type[] Multiplayer = Level.Concat(new[] { typeof(MultiplayerModeManager), typeof(SocketIONetworkConnection), typeof(TroublesManager), typeof(AutoStartPanelControl), typeof(MultiplayerAbilitiesPanelControl), typeof(UseProblemPanel), typeof(OpponentIconHUDcontrol) }).Where(t => t != typeof(AdventureModeManager)).ToArray();

		static readonly Type[] Cooperative = Level.Concat(new[] { typeof(CooperativeModeManager), typeof(SocketIONetworkConnection) }).Where(t => t != typeof(AdventureModeManager) && t != typeof(WavesManager)).ToArray();

		static readonly Dictionary<string, Type[]> Scenes = CreateScenes();

		/// <summary>
		/// Scene names in build order, as Application.loadedLevel and OnLevelWasLoaded count them.
		/// </summary>
		public static readonly List<string> Names = new[] { BootScene }.Concat(Scenes.Keys).ToList();

		static Dictionary<string, Type[]> CreateScenes()
		{
			var scenes = new Dictionary<string, Type[]> { { "LoadScene", Loading }, { "MenuScene", Menu } };
			foreach (int level in new[] { 1, 3, 4, 6, 7, 8, 9, 10, 11 })
			{
				scenes.Add(string.Format("Level_{0:000}", level), Level);
				scenes.Add(string.Format("Level_{0:000}_winter", level), Level);
			}
			scenes.Add("Level_test", Level);
			scenes.Add("MultiplayerScene", Multiplayer);
			scenes.Add("CooperativeScene", Cooperative);
			scenes.Add(DemoScene.Name, DemoScene.Roots);
			return scenes;
		}

		/// <summary>
		/// Builds the named scene's root objects; false when no such scene exists.
		/// </summary>
		public static bool Build(string name)
		{
			if (name == BootScene)
			{
				BuildBoot();
				return true;
			}
			Type[] roots;
			if (!Scenes.TryGetValue(name, out roots))
				return false;
			new SceneFiller().Build(roots);
			ProfileScene.Built(name);
			return true;
		}

		/// <summary>
		/// The boot scene: Startup, whose prefab fields hold the managers that outlive every scene; it then goes on to the menu.
		/// </summary>
		static void BuildBoot()
		{
			GameObject startup = new GameObject("Startup");
			startup.SetActive(false);
			Startup component = startup.AddComponent<Startup>();
			SceneParts.Set(component, "audioManagerPrefab", Prefab("AudioManager", typeof(AudioManager), typeof(AudioController)));
			SceneParts.Set(component, "memoryManagerPrefab", Prefab("MemoryManager", typeof(MemoryManager)));
			SceneParts.Set(component, "globalTimeStatistic", Prefab("GlobalTimeStatisticManager", typeof(GlobalTimeStatisticManager)));
			startup.SetActive(true);
			Application.LoadLevel("MenuScene");
		}

		static GameObject Prefab(string name, params Type[] components)
		{
			GameObject prefab = StandInPlayer.CreatePrefab(name);
			SceneFiller filler = new SceneFiller();
			foreach (Type type in components)
				filler.Fill(SceneFiller.Add(prefab, type), 0);
			return prefab;
		}
	}

	/// <summary>
	/// Fills unset serialized fields as a scene file would: the scene's own object carrying that component where there
	/// is one, else a child object named after the field carrying the component type the field wants.
	/// </summary>
	public class SceneFiller
	{
		const int MaxDepth = 4;
		static readonly Assembly Game = typeof(GameManager).Assembly;
		readonly Dictionary<Type, Component> known = new Dictionary<Type, Component>();

		/// <summary>
		/// The roots are made under an inactive holder and woken together, so that (as when a scene file loads) every
		/// object of the scene is active and can be found while each Awake runs.
		/// </summary>
		public void Build(Type[] roots)
		{
			GameObject holder = new GameObject("Scene");
			holder.SetActive(false);
			foreach (Type type in roots)
			{
				GameObject go = new GameObject(type.Name);
				go.transform.parent = holder.transform;
				known[type] = Add(go, type);
			}
			foreach (Component component in holder.GetComponentsInChildren<Component>(true))
				Fill(component, 0);
			MapScene.Wire(this, holder);
			LevelUIScene.Wire(this, holder);
			QuestScene.Prepare(this, holder);
			AbilityScene.Prepare(this, holder);
			LevelScene.Prepare(this, holder);
			TutorialScene.Prepare(this, holder);
			MultiplayerScene.Prepare(this, holder);
			CooperativeScene.Prepare(this, holder);
			DemoScene.Prepare(this, holder);
			holder.SetActive(true);
			foreach (Transform root in holder.transform.Cast<Transform>().ToList())
				root.parent = null;
			UnityEngine.Object.Destroy(holder);
		}

		/// <summary>
		/// Adds a component with those it takes from its own object (a panel's UIPanel).
		/// </summary>
		public static Component Add(GameObject go, Type type)
		{
			foreach (KeyValuePair<Type, Type> companion in Companions)
				if (companion.Key.IsAssignableFrom(type) && go.GetComponent(companion.Value) == null)
					go.AddComponent(companion.Value);
			return go.AddComponent(type);
		}

		static readonly Dictionary<Type, Type> Companions = new Dictionary<Type, Type>
		{
			{ typeof(PanelControl), typeof(UIPanel) }
		};

		public void Fill(Component component, int depth)
		{
			if (component.GetType().Assembly != Game)
				return;
			HeroScene.Fill(this, component, depth);
			ShopScene.Fill(this, component, depth);
			AbilityScene.Fill(this, component, depth);
			MultiplayerScene.Fill(this, component, depth);
			for (Type type = component.GetType(); type != null && type.Assembly == Game; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
						continue;
					object value = field.GetValue(component);
					if (value != null && !(value is UnityEngine.Object && (UnityEngine.Object)value == null))
						continue;
					object filled = Value(component, field.Name, field.FieldType, depth);
					if (filled != null)
						field.SetValue(component, filled);
				}
			}
		}

		object Value(Component owner, string name, Type type, int depth)
		{
			if (type == typeof(string))
				return string.Empty;
			if (type.IsArray)
				return Array(owner, name, type.GetElementType(), depth);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(type);
			if (type == typeof(GameObject))
				return name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 ? StandInPlayer.CreatePrefab(name) : Child(owner, name).gameObject;
			if (type == typeof(Transform))
				return Child(owner, name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				Component settings = SettingsScene.Make(this, owner, name, depth);
				if (settings != null)
					return settings;
				if (depth >= MaxDepth)
					return null;
				Type concrete = Concrete(type, name);
				if (concrete == null)
					return null;
				// A second field of the same owner wants its own object (a menu's tablet and phone layouts).
				Component existing;
				if (concrete.Assembly == Game && known.TryGetValue(concrete, out existing) && existing.transform.parent != owner.transform)
					return existing;
				Component made = Add(Child(owner, name).gameObject, concrete);
				known[concrete] = made;
				Fill(made, depth + 1);
				return made;
			}
			if (type.IsClass && !type.IsAbstract && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && type.Assembly == Game)
				return Activator.CreateInstance(type);
			return null;
		}

		/// <summary>
		/// Arrays of an abstract game component hold one object of each concrete kind (as the loading screens do); other arrays are empty.
		/// </summary>
		object Array(Component owner, string name, Type element, int depth)
		{
			var items = new List<object>();
			if (element.IsAbstract && typeof(Component).IsAssignableFrom(element) && element.Assembly == Game && depth < MaxDepth)
				foreach (Type concrete in Game.GetTypes().Where(t => element.IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition))
					items.Add(Value(owner, concrete.Name, concrete, depth));
			System.Array array = System.Array.CreateInstance(element, items.Count);
			for (int i = 0; i < items.Count; i++)
				array.SetValue(items[i], i);
			return array;
		}

		/// <summary>
		/// The type a field of a base type holds: the game type named after the field (achievementsPanel: AchievementsPanelControl) where there is one.
		/// </summary>
		static Type Concrete(Type type, string name)
		{
			string wanted = char.ToUpperInvariant(name[0]) + name.Substring(1);
			Type named = Game.GetTypes().FirstOrDefault(t => !t.IsAbstract && type.IsAssignableFrom(t) && (t.Name == wanted || t.Name == wanted + "Control" || t.Name + "Panel" == wanted));
			if (named != null)
				return named;
			return type.IsAbstract || type.IsInterface ? null : type;
		}

		static Transform Child(Component owner, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = owner.transform;
			return child.transform;
		}
	}
}
