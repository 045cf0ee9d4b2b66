/*
 * Holds the game's state and outcome and announces each transition through static events. All
 * state changes go through the CurrentState setter, which remembers the prior state for Resume and
 * raises OnStateChange only when the value differs. StartGame enters play. WinGame, LoseGame,
 * GiveUp and Restart record a result, run GameOver, and log a "Game over" analytics event with
 * session counters; GiveUp and Restart then load another scene. IsGameOver reports whether a
 * result is set, so the order in which each method sets the result decides what its listeners see.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameManager : SingletonMonoBehaviour<GameManager> {

	/// <summary>
	/// Serialized so the starting state can be set in the Inspector; it is read and written through
	/// the static CurrentState property.
	/// </summary>
	[SerializeField]
	private GameStateEnum	currentState;
	private GameStateEnum	previousState;

	/// <summary>
	/// Null while the session is undecided; any value makes IsGameOver true.
	/// </summary>
	private GameResultEnum? resultGame = null;

	/// <summary>
	/// Static events belong to the type rather than the instance and outlive a destroyed manager,
	/// which is why OnDestroy clears every one of them.
	/// </summary>
	public static event Action OnStateChange;
	public static event Action OnStartGame;
	public static event Action OnWinGameSession;
	public static event Action OnLeaveGameSession;
	public static event Action OnLoseGameSession;
	public static event Action OnRestartGame;
	public static event Action OnGameOver;
	public static event Action OnPauseGame;
	public static event Action OnResumeGame;
	public static event Action OnOpenMenu;

	public static GameStateEnum CurrentState {
		get {
			GameManager instance = SingletonMonoBehaviour<GameManager>.Instance;
			return instance.currentState;
		}
		protected set {
			GameManager instance = SingletonMonoBehaviour<GameManager>.Instance;

			// Assigning the current value does nothing: previousState is kept and no OnStateChange
			// fires, so Restart while already in Game raises no state event.
			if (instance.currentState != value) {
				// For example, Pause from Game leaves previousState as Game and currentState as
				// Pause; Resume then restores Game, and previousState becomes Pause.
				instance.previousState	= instance.currentState;
				instance.currentState	= value;
				if(OnStateChange != null) OnStateChange();
			}
		}
	}

	public static GameStateEnum PreviousState {
		get {
			GameManager instance = SingletonMonoBehaviour<GameManager>.Instance;
			return instance.previousState;
		}
	}

	public static bool IsGameOver {
		get { return ResultGame.HasValue; }
	}

	public static GameResultEnum? ResultGame {
		get {
			GameManager instance = SingletonMonoBehaviour<GameManager>.Instance;
			return instance.resultGame;													
		} 
	}

	protected override void Awake() {
		// A second GameManager skips base initialization when Instance is already non-null.
		if (SingletonMonoBehaviour<GameManager>.Instance == null)
			base.Awake();
	}

	void Start() {
		Init ();
	}

	private void Init() {
	}

	public void StartGame() {
		// The state switches before OnStartGame fires, so handlers already read Game.
		CurrentState = GameStateEnum.Game;
		if(OnStartGame != null) { OnStartGame(); }

		Dictionary<string, object> eventParams = new Dictionary<string, object> {
			{ "mode", GameModeManager.CurrentMode.ToString() },
			{ "hero", SelectHeroManager.SelectedHeroType.ToString() },
			{ "heroLevel", SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) }
		};

		// Location and star keys are added only when an AdventureModeManager instance exists.
		if (AdventureModeManager.DoesInstanceExist()) {
			eventParams.Add("location", AdventureModeManager.SelectedStage.Id);
			eventParams.Add("currentStarsCount", SingletonMonoBehaviour<AdventureModeManager>.Instance.CurrentEpisodeInfo.Stars);
		}
		AnalyticsManager.LogEvent("Start location", eventParams, AnalyticsPlugins.Both);
	}

	public void WinGame() {
		// The result is set first so OnWinGameSession handlers and GameOver already see IsGameOver
		// as true, and resultGame.Value below is known to hold Win.
		resultGame = GameResultEnum.Win;
		SingletonMonoBehaviour<PlayersManager>.Instance.WinGame(GameModeManager.CurrentMode);
		if(OnWinGameSession != null) { OnWinGameSession(); }

		GameOver ();

		// The payload is built after GameOver, so counters such as spent gold and respawns are
		// read as they stand at that moment; hero counters report 0 when no current hero exists.
		Dictionary<string, object> eventParams = new Dictionary<string, object> {
			{ "mode", GameModeManager.CurrentMode.ToString() },
			{ "result", resultGame.Value.ToString() },

			{ "hero", SelectHeroManager.SelectedHeroType.ToString() },
			{ "heroLevel", SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) },

			{ "spendGold", SingletonMonoBehaviour<PlayersManager>.Instance.SpendGoldInGame },
			{ "spendRune", SingletonMonoBehaviour<PlayersManager>.Instance.SpendRuneInGame },

			{ "useRespawnTimes", SingletonMonoBehaviour<RespawnHeroManager>.Instance.UseRespawnTimes },
			{ "deadHeroTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.DeadTimes },

			{ "useBottleTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.UseBottleTimes },
			{ "useScrollTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.UseScrollTimes },
		};

		if (AdventureModeManager.DoesInstanceExist()) {
			eventParams.Add("location", AdventureModeManager.SelectedStage.Id);
			// Stars here come from CurrentReward, while StartGame logs the episode's stars from
			// before play.
			eventParams.Add("gettedStarsCount", SingletonMonoBehaviour<AdventureModeManager>.Instance.CurrentReward.stars);
		}
		AnalyticsManager.LogEvent("Game over", eventParams, AnalyticsPlugins.Both);
	}

	public void LoseGame() {
		resultGame = GameResultEnum.Lose;
		SingletonMonoBehaviour<PlayersManager>.Instance.LoseGame(GameModeManager.CurrentMode);
		if(OnLoseGameSession != null) { OnLoseGameSession(); }

		GameOver ();

		Dictionary<string, object> eventParams = new Dictionary<string, object> {
			{ "mode", GameModeManager.CurrentMode.ToString() },
			{ "result", resultGame.Value.ToString() },

			{ "hero", SelectHeroManager.SelectedHeroType.ToString() },
			{ "heroLevel", SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) },

			{ "spendGold", SingletonMonoBehaviour<PlayersManager>.Instance.SpendGoldInGame },
			{ "spendRune", SingletonMonoBehaviour<PlayersManager>.Instance.SpendRuneInGame },

			{ "useRespawnTimes", SingletonMonoBehaviour<RespawnHeroManager>.Instance.UseRespawnTimes },
			{ "deadHeroTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.DeadTimes },

			{ "useBottleTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.UseBottleTimes },
			{ "useScrollTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.UseScrollTimes },
		};

		// A loss logs the location but no earned stars.
		if (AdventureModeManager.DoesInstanceExist()) eventParams.Add("location", AdventureModeManager.SelectedStage.Id);
		AnalyticsManager.LogEvent("Game over", eventParams, AnalyticsPlugins.Both);
	}

	public void GiveUp() {
		// If the session already has a result, it is kept and PlayersManager is not told of a
		// second outcome; the give-up event is still logged and the menu still opens.
		if(!IsGameOver) {
			resultGame = GameResultEnum.Leave;
			// Leaving is reported to PlayersManager as a loss.
			SingletonMonoBehaviour<PlayersManager>.Instance.LoseGame(GameModeManager.CurrentMode);
			if(OnLeaveGameSession != null) { OnLeaveGameSession(); }

			GameOver ();
		}

		Dictionary<string, object> eventParams = new Dictionary<string, object> {
			{ "mode", GameModeManager.CurrentMode.ToString() },
			{ "result", "GiveUp" },

			{ "hero", SelectHeroManager.SelectedHeroType.ToString() },
			{ "heroLevel", SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) },

			{ "spendGold", SingletonMonoBehaviour<PlayersManager>.Instance.SpendGoldInGame },
			{ "spendRune", SingletonMonoBehaviour<PlayersManager>.Instance.SpendRuneInGame },

			{ "useRespawnTimes", SingletonMonoBehaviour<RespawnHeroManager>.Instance.UseRespawnTimes },
			{ "deadHeroTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.DeadTimes },

			{ "useBottleTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.UseBottleTimes },
			{ "useScrollTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.UseScrollTimes },
		};

		if (AdventureModeManager.DoesInstanceExist()) eventParams.Add("location", AdventureModeManager.SelectedStage.Id);
		AnalyticsManager.LogEvent("Game over", eventParams, AnalyticsPlugins.Both);

		OpenMenu();
	}

	public void OpenMenu() {
		// State and OnOpenMenu come before the scene load request, so listeners react before
		// loading begins.
		CurrentState = GameStateEnum.Menu;
		if(OnOpenMenu != null) { OnOpenMenu(); }
		SingletonMonoBehaviour<LoadingLevelManager>.Instance.LoadLevel(Scenes.Menu, LoadingScreenType.Default);
	}

	public void Restart() {
		// Same guard as GiveUp: an earlier win or loss is kept.
		if(!IsGameOver) {
			resultGame = GameResultEnum.Leave;
			SingletonMonoBehaviour<PlayersManager>.Instance.LoseGame(GameModeManager.CurrentMode);
			if(OnLeaveGameSession != null) { OnLeaveGameSession(); }

			GameOver ();
		}

		Dictionary<string, object> eventParams = new Dictionary<string, object> {
			{ "mode", GameModeManager.CurrentMode.ToString() },
			{ "result", "Restart" },

			{ "hero", SelectHeroManager.SelectedHeroType.ToString() },
			{ "heroLevel", SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType) },

			{ "spendGold", SingletonMonoBehaviour<PlayersManager>.Instance.SpendGoldInGame },
			{ "spendRune", SingletonMonoBehaviour<PlayersManager>.Instance.SpendRuneInGame },

			{ "useRespawnTimes", SingletonMonoBehaviour<RespawnHeroManager>.Instance.UseRespawnTimes },
			{ "deadHeroTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.DeadTimes },

			{ "useBottleTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.UseBottleTimes },
			{ "useScrollTimes", HeroManager.CurrentHero == null ? 0 : HeroManager.CurrentHero.UseScrollTimes },
		};

		if (AdventureModeManager.DoesInstanceExist()) {
			eventParams.Add("location", AdventureModeManager.SelectedStage.Id);
			// Stars are reported only when the finished session was a win; resultGame always has a
			// value here because the guard above sets it if it was missing.
			if (resultGame.Value == GameResultEnum.Win) eventParams.Add("gettedStarsCount", SingletonMonoBehaviour<AdventureModeManager>.Instance.CurrentReward.stars);
		}
		AnalyticsManager.LogEvent("Game over", eventParams, AnalyticsPlugins.Both);


		// Back to Game for the reloaded run; LoadLevel receives the current scene, so a restart
		// replays the same stage.
		CurrentState = GameStateEnum.Game;
		if(OnRestartGame != null) { OnRestartGame(); }
		SingletonMonoBehaviour<LoadingLevelManager>.Instance.LoadLevel(LoadingLevelManager.CurrentScene, LoadingScreenType.Default);
	}

	public void GameOver() {

		// Play time is the number of seconds since the level loaded, truncated by the int cast, so
		// 95.8 becomes 95.
		AnalyticsManager.AddHeroGameTime (SelectHeroManager.SelectedHeroType, (int)Time.timeSinceLevelLoad);

		AnalyticsManager.UpdateProfile();

		if(OnGameOver != null) { OnGameOver(); }
	}

	public void Pause() {
		CurrentState = GameStateEnum.Pause;
		if(OnPauseGame != null) { OnPauseGame(); }
	}

	public void Resume() {
		// Returns to whatever state came before the pause.
		CurrentState = PreviousState;
		if(OnResumeGame != null) { OnResumeGame(); }
	}

	protected override void OnDestroy() {
		// All handlers are dropped so subscribers from a destroyed scene are not invoked later;
		// base cleanup runs last.
		OnStateChange = null;
		OnStartGame = null;
		OnWinGameSession = null;
		OnLeaveGameSession = null;
		OnLoseGameSession = null;
		OnRestartGame = null;
		OnGameOver = null;
		OnPauseGame = null;
		OnResumeGame = null;
		OnOpenMenu = null;
		base.OnDestroy();
	}
}
