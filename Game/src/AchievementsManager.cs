/*
 * Singleton that turns game events into persistent achievement counters and re-broadcasts them as
 * static events that the achievement components subscribe to. Start hooks the adventure, enemy and
 * player managers, then loads the saved counters from PlayersManager. Its handlers update and
 * persist the matching counter where one exists, then raise the matching static event. The
 * achievement components are components on this manager's GameObject, and the Achievements
 * property fetches them fresh on each access for lookup, grouping, adding and removal.
 * Confirmation requests are stored per id in a static dictionary that outlives any one manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementsManager : SingletonMonoBehaviour<AchievementsManager>
{
	private const string ENEMIES_COUNTER_KEY = "Enemies_counter";

	private const string GOLD_FOR_ALL_TIME_KEY = "Gold_for_all_time";

	private const string LEVEL_PLAYER_CHANGED_KEY = "Level_changed";

	private const string AMOUNT_OPPONENTS_WAS_DEFEATED_KEY = "Amount_defeated_opponents";

	private const string AMOUNT_GAME_WINNED = "Amount_game_winned";

	/// <summary>
	/// Static so the achievement classes can read totals without the instance; they hold whatever
	/// InitProperties last loaded plus changes since.
	/// </summary>
	private static int enemiesKilled;

	private static int goldForAllTime;

	private static int amountDefeatedOpponents;

	private static int amountGamesWinned;

	/// <summary>
	/// Keyed by achievement id; being static, entries survive the manager's OnDestroy.
	/// </summary>
	private static Dictionary<string, RequestedAchievementContainer> requestedAchievements = new Dictionary<string, RequestedAchievementContainer>();

	public static int EnemiesKilled => enemiesKilled;

	public static int GoldForAllTime => goldForAllTime;

	public static int AmountDefeatedOpponents => amountDefeatedOpponents;

	public static int AmountGamesWinned => amountGamesWinned;

	public static event Action<int> OnAdventureModWasFinished;

	public static event Action<int> OnEnemyWasKilled;

	public static event Action<int> OnGoldValueChanged;

	public static event Action<int> OnOpponentWasDefeated;

	public static event Action<int> OnLevelUpPlayer;

	public static event Action<int> OnGameWinned;

	private void Start()
	{
		// Removing first keeps at most one subscription per handler for this instance.
		AdventureModeManager.OnCompleteAdventure -= AdventureComplete;
		AdventureModeManager.OnCompleteAdventure += AdventureComplete;
		EnemyManager.OnEnemyKilled -= EnemyKilled;
		EnemyManager.OnEnemyKilled += EnemyKilled;
		PlayersManager.OnGoldCountChanged -= GoldChanged;
		PlayersManager.OnGoldCountChanged += GoldChanged;
		PlayersManager.OnUserLevelChanged -= LevelChanged;
		PlayersManager.OnUserLevelChanged += LevelChanged;
		// The handlers increment these loaded values, so they are read here before any event can
		// reach them.
		InitProperties();
		InitAchievements();
	}

	protected override void OnDestroy()
	{
		// Clearing the static events drops every achievement subscriber at once.
		AchievementsManager.OnAdventureModWasFinished = null;
		AchievementsManager.OnEnemyWasKilled = null;
		AchievementsManager.OnGoldValueChanged = null;
		AchievementsManager.OnOpponentWasDefeated = null;
		AchievementsManager.OnLevelUpPlayer = null;
		AchievementsManager.OnGameWinned = null;
		// The next scene's manager counts from here on, so this one stops hearing the other managers.
		AdventureModeManager.OnCompleteAdventure -= AdventureComplete;
		EnemyManager.OnEnemyKilled -= EnemyKilled;
		PlayersManager.OnGoldCountChanged -= GoldChanged;
		PlayersManager.OnUserLevelChanged -= LevelChanged;
		base.OnDestroy();
	}

	public void ResetAllCounters()
	{
		// Only the saved values are zeroed; the static counters keep their current values until
		// InitProperties runs again.
		SingletonMonoBehaviour<PlayersManager>.Instance.SetPropertyAchievements("Enemies_counter", 0);
		SingletonMonoBehaviour<PlayersManager>.Instance.SetPropertyAchievements("Gold_for_all_time", 0);
		SingletonMonoBehaviour<PlayersManager>.Instance.SetPropertyAchievements("Amount_defeated_opponents", 0);
		SingletonMonoBehaviour<PlayersManager>.Instance.SetPropertyAchievements("Amount_game_winned", 0);
	}

	private void InitProperties()
	{
		enemiesKilled = SingletonMonoBehaviour<PlayersManager>.Instance.GetPropertyAchievements("Enemies_counter");
		goldForAllTime = SingletonMonoBehaviour<PlayersManager>.Instance.GetPropertyAchievements("Gold_for_all_time");
		amountDefeatedOpponents = SingletonMonoBehaviour<PlayersManager>.Instance.GetPropertyAchievements("Amount_defeated_opponents");
		amountGamesWinned = SingletonMonoBehaviour<PlayersManager>.Instance.GetPropertyAchievements("Amount_game_winned");
	}

	private void InitAchievements()
	{
	}

	public void RequestToConfirmeAchievement(string id, Action confirmedAction, Action rejectedAction, AchievementBase achievement)
	{
		if (!requestedAchievements.ContainsKey(id))
		{
			// A second request for an id already stored is ignored, so the first pair of callbacks
			// stays; the achievement argument is not stored.
			requestedAchievements.Add(id, new RequestedAchievementContainer(confirmedAction, rejectedAction));
		}
	}

	private void AdventureComplete(int stars)
	{
		if (AchievementsManager.OnAdventureModWasFinished != null)
		{
			AchievementsManager.OnAdventureModWasFinished(stars);
		}
	}

	private void EnemyKilled(GamePerson person)
	{
		enemiesKilled++;
		SingletonMonoBehaviour<PlayersManager>.Instance.SetPropertyAchievements("Enemies_counter", EnemiesKilled);
		if (AchievementsManager.OnEnemyWasKilled != null)
		{
			AchievementsManager.OnEnemyWasKilled(EnemiesKilled);
		}
	}

	private void GoldChanged(int value, int changeAmount)
	{
		// Only gains count toward lifetime gold; e.g. a change of +50 on a total of 100 stores
		// 150, while spending (a negative change) leaves it as is.
		if (changeAmount > 0)
		{
			goldForAllTime += changeAmount;
			SingletonMonoBehaviour<PlayersManager>.Instance.SetPropertyAchievements("Gold_for_all_time", goldForAllTime);
			if (AchievementsManager.OnGoldValueChanged != null)
			{
				AchievementsManager.OnGoldValueChanged(goldForAllTime);
			}
		}
	}

	private void LevelChanged(int value)
	{
		// The level is saved under its own key but not kept in a static counter; listeners get the
		// new level directly.
		SingletonMonoBehaviour<PlayersManager>.Instance.SetPropertyAchievements("Level_changed", value);
		if (AchievementsManager.OnLevelUpPlayer != null)
		{
			AchievementsManager.OnLevelUpPlayer(value);
		}
	}

	private void GameWin(StageInfo info)
	{
		// Same pattern as EnemyKilled: increment, persist, then notify.
		amountGamesWinned++;
		SingletonMonoBehaviour<PlayersManager>.Instance.SetPropertyAchievements("Amount_game_winned", amountGamesWinned);
		if (AchievementsManager.OnGameWinned != null)
		{
			AchievementsManager.OnGameWinned(amountGamesWinned);
		}
	}

	private List<AchievementBase> Achievements
	{
		get
		{
			// Built fresh from GetComponents on every access, in component order; each is hidden
			// from the inspector as it is fetched.
			List<AchievementBase> list = new List<AchievementBase>(GetComponents<AchievementBase>());
			foreach (AchievementBase item in list)
			{
				item.hideFlags = HideFlags.HideInInspector;
			}
			return list;
		}
	}

	public T GetAchievementById<T>(string id) where T : AchievementBase
	{
		// Matches the first component with an equal id; a match of a type other than T makes the
		// cast throw InvalidCastException.
		AchievementBase achievementBase = Achievements.Find((AchievementBase item) => item.id.Equals(id));
		if (achievementBase == null)
		{
			return null;
		}
		return (T)achievementBase;
	}

	public AchievementBase[] GetAchievementsByGameMod(string gameModId)
	{
		return Achievements.FindAll((AchievementBase item) => item.gameModId.Equals(gameModId)).ToArray();
	}

	public List<AchievementBase> GetAchievements()
	{
		return Achievements;
	}

	public void AddAchievement(Type achievementType)
	{
		AchievementBase achievementBase = (AchievementBase)base.gameObject.AddComponent(achievementType);
		achievementBase.hideFlags = HideFlags.HideInInspector;
	}

	public void RemoveItemPrice(AchievementBase achievement)
	{
		Achievements.Remove(achievement);
		// DestroyImmediate removes the component at once, and allowDestroyingAssets permits it
		// even when the component belongs to an asset.
		UnityEngine.Object.DestroyImmediate(achievement, allowDestroyingAssets: true);
	}

	public void RemoveGameMod(string mod)
	{
		// The array is gathered before destroying, so the loop walks a fixed set.
		AchievementBase[] achievementsByGameMod = GetAchievementsByGameMod(mod);
		for (int i = 0; i < achievementsByGameMod.Length; i++)
		{
			Achievements.Remove(achievementsByGameMod[i]);
			UnityEngine.Object.DestroyImmediate(achievementsByGameMod[i], allowDestroyingAssets: true);
		}
	}

	public List<string> GetAllGameMods()
	{
		List<string> list = new List<string>();
		foreach (AchievementBase achievement in Achievements)
		{
			// Each game mode appears once, in the order first seen.
			if (!list.Contains(achievement.gameModId))
			{
				list.Add(achievement.gameModId);
			}
		}
		return list;
	}

	public List<string> GetAllAchievementIds()
	{
		List<string> list = new List<string>();
		foreach (AchievementBase achievement in Achievements)
		{
			list.Add(achievement.id);
		}
		return list;
	}
}
