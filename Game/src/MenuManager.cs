/*
 * Keeps the main menu's current screen and a back history, and tells UI panels which screen to
 * show through static events. Each OnShow method records a StateData through SetCurrentState,
 * which pushes the outgoing screen onto the front of previousStates. It then raises that screen's
 * event, passing any argument the screen needs. OnShowPrevious pops the front entry and raises the
 * event for it again, and StateChanged fires whenever the recorded screen actually changes. The
 * class also starts adventure, multiplayer and cooperative games and sets the difficulty mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

#region Enums

public enum MenuStateEnum
{
	None,
	ChooseHero,
	GlobalMap,
	Purchase,
	Store,
	Shop,
	Achievements,
	Leaderboard,
	GameSettings,
	Multiplayer,
	FindMultiplayerTimer,
	Cooperative,
	FindCooperativeTimer,
	StartStage,
	DailyTasks,
	ChestRewards,
	SelectProfile,
	ServerDoesntAvaliable,
	NeedLoginFB
}
#endregion Enums

public class MenuManager : SingletonMonoBehaviour <MenuManager>
{
	#region Fields

	/// <summary>
	/// The menu starts on the global map, so the OnShowGlobalMap call in Start leaves the state
	/// unchanged. It raises no StateChanged, only NeedShowGlobalMap.
	/// </summary>
	private StateData currentState = new StateData(MenuStateEnum.GlobalMap);
	/// <summary>
	/// Back history, newest first. It is kept non-empty because SetCurrentState reads index 0
	/// unconditionally, and OnShowPrevious adds a GlobalMap entry again whenever popping empties
	/// it.
	/// </summary>
	private readonly List<StateData> previousStates = new List<StateData>{new StateData(MenuStateEnum.GlobalMap)};
	#endregion Fields

	#region	Properties

	/// <summary>
	/// Only the enum is exposed here; the Type carried by Store, Shop and Leaderboard entries stays
	/// inside this class.
	/// </summary>
	public static MenuStateEnum CurrentState
	{
		get { return Instance.currentState.State;}
	}
	#endregion Properties

	#region Events
	/// <summary>
	/// Panels subscribe to these static events. The OnShow methods and OnShowPrevious raise them
	/// only when a handler is attached, so with no subscriber the state still changes but nothing
	/// is shown.
	/// </summary>
	public static event Action StateChanged;
	public static event Action NeedShowChooseHero;
	public static event Action NeedShowGlobalMap;
	public static event Action<StoreType> NeedShowStore;
	public static event Action<ShopType> NeedShowShop;
	public static event Action NeedShowAchievments;
	public static event Action<LeaderboardType> NeedShowLeaderboard;
	public static event Action NeedShowGameSettings;
	public static event Action NeedShowMultiplayer;
	public static event Action NeedShowFindMultiplayerTimer;
	public static event Action NeedShowCooperative;
	public static event Action NeedShowFindCooperativeTimer;
	public static event Action NeedShowStartStage;
	public static event Action NeedShowDailyTasks;
	public static event Action NeedShowSelectProfile;
	public static event Action<Action> NeedShowNeedLoginFB;
	public static event Action NeedShowServerDoesntAvaliable;
	public static event Action<Chest> NeedShowChestRewards;
	#endregion Events
	
	#region Methods

	/// <summary>
	/// The difficulty override is reset before the first screen is requested.
	/// </summary>
	private void Start()
	{
		DifficultyManager.ResetOverrideCurrentMode();
		Init();
	}

	protected override void OnDestroy()
	{
		// The events are static and outlive this object, so every handler list is dropped here;
		// otherwise handlers from destroyed panels would stay attached for the next instance.
		StateChanged = null;
		NeedShowChooseHero = null;
		NeedShowGlobalMap = null;
		NeedShowStore = null;
		NeedShowShop = null;
		NeedShowAchievments = null;
		NeedShowLeaderboard = null;
		NeedShowGameSettings = null;
		NeedShowMultiplayer = null;
		NeedShowFindMultiplayerTimer = null;
		NeedShowCooperative = null;
		NeedShowFindCooperativeTimer = null;
		NeedShowStartStage = null;
		NeedShowDailyTasks = null;
		NeedShowChestRewards = null;
		NeedShowSelectProfile = null;
		NeedShowNeedLoginFB = null;
		NeedShowServerDoesntAvaliable = null;
		base.OnDestroy();
	}

	private void Init()
	{
		// Raises NeedShowGlobalMap for any subscribers, and only after that unblocks touch input.
		OnShowGlobalMap();
		TouchManager.BlockEvents = false;
	}
	#endregion Methods

	#region Menu state

	#region Supportive Methods
	/// <summary>
	/// Setting the state it already holds changes nothing. Otherwise the outgoing state goes to the
	/// front of the history unless it equals the front entry or is not kept in history, so the same
	/// screen is never stacked twice in a row.
	/// </summary>
	private void SetCurrentState(StateData state)
	{
		// IsEquals compares only the menu enum, so moving from one Store type to another counts as
		// the same state. Nothing is recorded, StateChanged does not fire and currentState keeps
		// the earlier type, though the caller still raises its show event with the new type.
		if(!currentState.IsEquals(state))
		{
			// Worked case from the start, with history [GlobalMap] and current GlobalMap.
			// OnShowMultiplayer skips the push because the front already equals GlobalMap. A
			// following OnShowFindMultiplayerTimer then pushes Multiplayer, giving [Multiplayer,
			// GlobalMap].
			if(!previousStates[0].IsEquals(currentState) && NeedSaveAtHistory(currentState.State))
			{
				previousStates.Insert(0, currentState);
			}

			currentState = state;

			// Raised after currentState is updated, so handlers reading CurrentState see the new
			// screen.
			if (StateChanged != null)
			{
				StateChanged();
			}
		}
	}
	/// <summary>
	/// Returns false only for ServerDoesntAvaliable, NeedLoginFB and ChestRewards; the list is
	/// rebuilt on each call.
	/// </summary>
	private bool NeedSaveAtHistory(MenuStateEnum state)
	{
		List<MenuStateEnum> forbiddenState = new List<MenuStateEnum>();
		// Screens that OnShowPrevious can't show again; the multiplayer screens are kept, as
		// cancelling a search goes back to the multiplayer panel.
		forbiddenState.Add(MenuStateEnum.ServerDoesntAvaliable);
		forbiddenState.Add(MenuStateEnum.NeedLoginFB);
		forbiddenState.Add(MenuStateEnum.ChestRewards);
		return forbiddenState.Contains(state) == false;
	}
	#endregion Supportive Methods

	#region Back

	/// <summary>
	/// Goes back one step: the front history entry becomes the current state. The current state is
	/// dropped, not pushed, so repeated calls walk further back.
	/// </summary>
	public void OnShowPrevious()
	{
		{

			StateData popedState = previousStates[0];
			previousStates.RemoveAt(0);
			// Continuing the example: from [Multiplayer, GlobalMap] with current
			// FindMultiplayerTimer, a back call leaves [GlobalMap] and shows Multiplayer. A second
			// call empties the list, so a fresh GlobalMap entry is inserted and the global map is
			// shown.
			if(previousStates.Count == 0)
			{
				previousStates.Insert(0, new StateData(MenuStateEnum.GlobalMap));
			}

			// StateChanged fires only on a real change, but the show event below is raised for the
			// popped entry either way.
			if(!currentState.IsEquals(popedState))
			{
				currentState = popedState;

				if (StateChanged != null)
				{
					StateChanged();
				}
			}
			// States without a case here raise no show event. ChestRewards, ServerDoesntAvaliable
			// and NeedLoginFB are never pushed by SetCurrentState, so they cannot be popped back
			// to.
			switch (popedState.State)
			{
				case MenuStateEnum.Achievements:
					if (NeedShowAchievments != null)
					{
						NeedShowAchievments();
					}
					break;
				case MenuStateEnum.Leaderboard:
					if (NeedShowLeaderboard != null)
					{
						// The Type comes from the subclass the entry was stored as.
						// OnShowLeaderboard, OnShowStore and OnShowShop create these entries as
						// LeaderboardStateData, StoreStateData and ShopStateData.
						NeedShowLeaderboard((popedState as LeaderboardStateData).Type);
					}
					break;
				case MenuStateEnum.GameSettings:
					if (NeedShowGameSettings != null)
					{
						NeedShowGameSettings();
					}
					break;
				case MenuStateEnum.Multiplayer:
					if (NeedShowMultiplayer != null)
					{
						NeedShowMultiplayer();
					}
					break;
				case MenuStateEnum.FindMultiplayerTimer:
					if (NeedShowFindMultiplayerTimer != null)
					{
						NeedShowFindMultiplayerTimer();
					}
					break;
				case MenuStateEnum.Cooperative:
					if (NeedShowCooperative != null)
					{
						NeedShowCooperative();
					}
					break;
				case MenuStateEnum.FindCooperativeTimer:
					if (NeedShowFindCooperativeTimer != null)
					{
						NeedShowFindCooperativeTimer();
					}
					break;
				case MenuStateEnum.ChooseHero:
					if (NeedShowChooseHero != null)
					{
						NeedShowChooseHero();
					}
					break;
				case MenuStateEnum.GlobalMap:
					if (NeedShowGlobalMap != null)
					{
						NeedShowGlobalMap();
					}
					break;
				case MenuStateEnum.Store:
					if (NeedShowStore != null)
					{
						NeedShowStore((popedState as StoreStateData).Type);
					}
					break;
				case MenuStateEnum.Shop:
					if (NeedShowShop != null)
					{
						NeedShowShop((popedState as ShopStateData).Type);
					}
					break;
				case MenuStateEnum.StartStage:
					if (NeedShowStartStage != null)
					{
						NeedShowStartStage();
					}
					break;
				case MenuStateEnum.DailyTasks:
					if (NeedShowDailyTasks != null)
					{
						NeedShowDailyTasks();
					}
					break;
				case MenuStateEnum.SelectProfile:
					if(NeedShowSelectProfile != null)
					{
						NeedShowSelectProfile();
					}
					break;
			}
		}
	}
	#endregion Back
	
	#region Achievments

	/// <summary>
	/// Like every OnShow method, this records the state and then raises its event. The event is
	/// raised even when the state was already current, so calling it again shows the screen again.
	/// </summary>
	public void OnShowAchievments()
	{
		SetCurrentState(new StateData(MenuStateEnum.Achievements));
		
		if(NeedShowAchievments != null)
		{
			NeedShowAchievments();
		}	
	}
	#endregion Achievments

	#region Leaderboard
	public void OnShowLeaderboard(LeaderboardType leaderboardType)
	{
		SetCurrentState(new LeaderboardStateData(leaderboardType));
		
		if(NeedShowLeaderboard != null)
		{
			NeedShowLeaderboard(leaderboardType);
		}
		
	}
	#endregion Leaderboard
	
	#region Settings
	public void OnShowGameSettings()
	{
        SetCurrentState(new StateData(MenuStateEnum.GameSettings));

		if(NeedShowGameSettings != null)
		{
			NeedShowGameSettings();
		}
		
	}
	#endregion Settings
	
	#region Multiplayer
	public void OnShowMultiplayer()
	{
		SetCurrentState(new StateData(MenuStateEnum.Multiplayer));
		
		if(NeedShowMultiplayer != null)
		{
			NeedShowMultiplayer();
		}
		
	}

	public void OnShowFindMultiplayerTimer()
	{
		SetCurrentState(new StateData(MenuStateEnum.FindMultiplayerTimer));
		
		if(NeedShowFindMultiplayerTimer != null)
		{
			NeedShowFindMultiplayerTimer();
		}
		
	}
	#endregion Multiplayer
	
	#region Cooperative
	public void OnShowCooperative()
	{
		SetCurrentState(new StateData(MenuStateEnum.Cooperative));
		
		if(NeedShowCooperative != null)
		{
			NeedShowCooperative();
		}
		
	}

	public void OnShowFindCooperativeTimer()
	{
		SetCurrentState(new StateData(MenuStateEnum.FindCooperativeTimer));
		
		if(NeedShowFindCooperativeTimer != null)
		{
			NeedShowFindCooperativeTimer();
		}
		
	}
	#endregion Cooperative
	
	#region Choose hero
	public void OnShowChooseHero()
	{
		SetCurrentState(new StateData(MenuStateEnum.ChooseHero));
		
		if(NeedShowChooseHero != null)
		{
			NeedShowChooseHero();
		}
		
	}

	#endregion Choose hero
	
	#region Global map
	public void OnShowGlobalMap()
	{
		SetCurrentState(new StateData(MenuStateEnum.GlobalMap));
		
		if(NeedShowGlobalMap != null)
		{
			NeedShowGlobalMap();
		}
		
	}

	#endregion Global map
	
	#region Store
	public void OnShowStore(StoreType storeType)
	{
		SetCurrentState(new StoreStateData(storeType));
		
		if(NeedShowStore != null)
		{
			NeedShowStore(storeType);
		}
	}

    public void OnShowShop(ShopType shopType)
    {
        SetCurrentState(new ShopStateData(shopType));

        if(NeedShowShop != null)
        {
            NeedShowShop(shopType);
        }
    }

	public void OnShowStartStage()
	{
		SetCurrentState(new StateData(MenuStateEnum.StartStage));
		
		if(NeedShowStartStage != null)
		{
			NeedShowStartStage();
		}
	}

	public void OnShowDailyTasks()
	{
		SetCurrentState(new StateData(MenuStateEnum.DailyTasks));

		if(NeedShowDailyTasks != null)
		{
			NeedShowDailyTasks();
		}
	}

	/// <summary>
	/// The chest goes only to the handler, and the recorded state holds no chest. Because
	/// ChestRewards is kept out of history, a back call cannot reopen this screen.
	/// </summary>
	public void OnShowChestRewards(Chest chest)
	{
		SetCurrentState(new StateData(MenuStateEnum.ChestRewards));
		
		if(NeedShowChestRewards != null)
		{
			NeedShowChestRewards(chest);
		}
	}

	public void OnShowSelectProfile()
	{
		SetCurrentState(new StateData(MenuStateEnum.SelectProfile));
		
		if(NeedShowSelectProfile != null)
		{
			NeedShowSelectProfile();
		}
	}

	public void OnShowServerDoesntAvaliable()
	{
		SetCurrentState(new StateData(MenuStateEnum.ServerDoesntAvaliable));
		
		if(NeedShowServerDoesntAvaliable != null)
		{
			NeedShowServerDoesntAvaliable();
		}
	}

	/// <summary>
	/// The callback is passed straight to the handler and not stored, so it is lost if no handler
	/// is attached.
	/// </summary>
	public void OnShowNeedLoginFB(Action callBack)
	{
		SetCurrentState(new StateData(MenuStateEnum.NeedLoginFB));

		if(NeedShowNeedLoginFB != null)
		{
			NeedShowNeedLoginFB(callBack);
		}
	}
	#endregion Store
	#endregion Menu state

	#region Start game
	
	/// <summary>
	/// Selects the stage settings for (1, 1, Normal) as the current stage, then continues as an
	/// adventure start, which updates the analytics profile a second time.
	/// </summary>
	public void StartTutorialGame()
	{
        AnalyticsManager.UpdateProfile();
		AdventureModeManager.SelectedStage = AdventureModeManager.Instance.GetStageSettings(1, 1, StageType.Normal);
		StartAdventureGame();
	}

	public void StartAdventureGame()
	{
        AnalyticsManager.UpdateProfile();
		// Each start method sets GameModeManager.CurrentMode before asking LoadingLevelManager to
		// load the scene. The adventure scene comes from the current episode settings, while
		// multiplayer and cooperative use fixed scenes with matching loading screens.
		GameModeManager.CurrentMode = GameModeEnum.Adventure;
		LoadingLevelManager.Instance.LoadLevel(AdventureModeManager.Instance.CurrentEpisodeSettings.Level, LoadingScreenType.Default);
	}

	public void StartMultiplayerGame()
	{
        AnalyticsManager.UpdateProfile();
		GameModeManager.CurrentMode = GameModeEnum.Multiplayer;
		LoadingLevelManager.Instance.LoadLevel(Scenes.Multiplayer, LoadingScreenType.Multiplayer);
	}

	public void StartCooperativeGame()
	{
        AnalyticsManager.UpdateProfile();
		GameModeManager.CurrentMode = GameModeEnum.Cooperative;
		LoadingLevelManager.Instance.LoadLevel(Scenes.Cooperative, LoadingScreenType.Cooperative);
	}

	#endregion Start game
	
	#region Difficulty mode

	/// <summary>
	/// Each setter writes one DifficultyEnum value to DifficultyManager.CurrentMode and touches no
	/// menu state.
	/// </summary>
	public void SetNormalGameMode()
	{
		DifficultyManager.CurrentMode = DifficultyEnum.Normal;
	}

	public void SetHardGameMode()
	{
		DifficultyManager.CurrentMode = DifficultyEnum.Hard;
	}

	public void SetImpossibleGameMode()
	{
		DifficultyManager.CurrentMode = DifficultyEnum.Impossible;
	}

	#endregion Difficulty mode
	
	#region Nested types

	/// <summary>
	/// Base history entry holding one menu enum. The subclasses add the Type that the show events
	/// need to rebuild Store, Shop and Leaderboard screens.
	/// </summary>
	public class StateData
	{
		private readonly MenuStateEnum state;

		#region Constructors

		public StateData(MenuStateEnum state)
		{
			this.state = state;
		}
		#endregion Constructors

		#region Properties

		public virtual MenuStateEnum State
		{
			get { return state;}
		}
		#endregion Properties
		
		#region Methods

		/// <summary>
		/// Compares the private field, not the virtual State property. Subclasses pass the same
		/// enum to the base constructor and their State overrides return it, so both agree; a
		/// subclass's Type is not compared.
		/// </summary>
		public virtual bool IsEquals(StateData data)
		{
			return state == data.state;
		}
		#endregion Methods
	}

	/// <summary>
	/// Store entry whose Type lets OnShowPrevious reopen the same store type.
	/// </summary>
	public class  StoreStateData : StateData
	{
		private readonly StoreType type;

		#region Constructors
		public StoreStateData(StoreType type) : base(MenuStateEnum.Store)
		{
			this.type = type;
		}
		#endregion Constructors
		
		#region Properties

		public StoreType Type
		{
			get { return type;}
		}

		public override MenuStateEnum State
		{
			get { return MenuStateEnum.Store;}
		}
		#endregion Properties
		
		#region Methods

		#endregion Methods
	}

	public class  ShopStateData : StateData
	{
		private readonly ShopType type;

		#region Constructors
		public ShopStateData(ShopType type) : base(MenuStateEnum.Shop)
		{
			this.type = type;
		}
		#endregion Constructors
		
		#region Properties
		
		public ShopType Type
		{
			get { return type;}
		}
		
		public override MenuStateEnum State
		{
			get { return MenuStateEnum.Shop;}
		}
		#endregion Properties
		
		#region Methods
		
		#endregion Methods
	}

	public class  LeaderboardStateData : StateData
	{
		private readonly LeaderboardType type;

		#region Constructors
		public LeaderboardStateData(LeaderboardType type) : base(MenuStateEnum.Leaderboard)
		{
			this.type = type;
		}
		#endregion Constructors
		
		#region Properties
		
		public LeaderboardType Type
		{
			get { return type;}
		}
		
		public override MenuStateEnum State
		{
			get { return MenuStateEnum.Leaderboard;}
		}
		#endregion Properties
		
		#region Methods
		
		#endregion Methods
	}
	#endregion Nested types
}
