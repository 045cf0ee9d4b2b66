/*
 * Tracks what the player does for daily quests. A GameSessionStatistics records one match: its
 * mode, hero, result, stars, counters and kills per enemy type. A DailyStatistics holds, for one
 * quest id, the finished matches plus its own gold and rune counters, and gives totals over them.
 * The manager caches one DailyStatistics per quest id, loaded from PlayerPrefs on first request.
 * It creates a session at game start, adds it to every cached record at game over, saves them all
 * and raises OnStatisticsChanged. Both classes save as delimited strings whose field order
 * Serialize and Deserialize must share.
 */
using System;
using UnityDebugging;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

/// <summary>
/// Counters are public fields so the manager can bump them during a match; mode, episode, class and
/// hero are fixed at construction.
/// </summary>
public class GameSessionStatistics {
    private readonly GameModeEnum gameMode;
    private readonly EpisodeEnum episode;
    private readonly HeroType heroType;
    private GameResultEnum gameResult;
    private int starsGetted;
    private readonly CharacterClassEnum characterClass;
    public int abilityUseTimes = 0;
    public int deathHeroTimes = 0;
    public int runeGetted = 0;
    public int userExperienceGetted = 0;
    public int goldGetted = 0;
    public int goldSpented = 0;
    public int heroLevelGetted = 0;
    private float startTime;
    private float endTime;
    private readonly Dictionary<string, int> killedEnemys = new Dictionary<string, int>();

    public GameSessionStatistics(GameModeEnum gameMode, CharacterClassEnum characterClass, HeroType heroType) {
        this.gameMode = gameMode;
        this.characterClass = characterClass;
        this.heroType = heroType;
        // Start and end begin equal, so GameSessionDuration is 0 until GameSessionDone stamps the
        // end; both are seconds since app start.
        startTime = endTime = Time.realtimeSinceStartup;
        episode = EpisodeEnum.Any;
    }

    /// <summary>
    /// Chains to the mode constructor with Adventure, then replaces the Any episode that
    /// constructor set.
    /// </summary>
    public GameSessionStatistics(EpisodeEnum episode, CharacterClassEnum characterClass, HeroType heroType)
        : this(GameModeEnum.Adventure, characterClass, heroType) {
        this.episode = episode;
    }

    public void GameSessionDone(GameResultEnum gameResult, int starsGetted = 0) {
        this.gameResult = gameResult;
        this.starsGetted = starsGetted;

        endTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// The first kill of a type adds it with 1; later kills increment it.
    /// </summary>
    public void EnemyKill(string enemyType) {
        if (killedEnemys.ContainsKey(enemyType)) {
            killedEnemys[enemyType]++;
        } else {
            killedEnemys.Add(enemyType, 1);
        }
    }

    public float GameSessionDuration {
        get {
            return endTime - startTime;
        }
    }

    public int TotalKelledEnemy {
        get {
            int kelled = 0;

            foreach (var item in killedEnemys) {
                kelled += item.Value;
            }

            return kelled;
        }
    }

    public int EnemyKilled(string enemyType) {
        return killedEnemys.ContainsKey(enemyType) ? killedEnemys[enemyType] : 0;
    }

    /// <summary>
    /// Passing Any matches every session; otherwise the mode must be equal.
    /// </summary>
    public bool IsGameModeEquals(GameModeEnum value) {
        return value == GameModeEnum.Any || value == gameMode;
    }

    public bool IsEpisodeEquals(EpisodeEnum value) {
        return value == EpisodeEnum.Any || value == episode;
    }

    /// <summary>
    /// Flag test: true when the requested classes share at least one bit with this session's class,
    /// so a combined value matches any of its members.
    /// </summary>
    public bool IsValidCharacterClass(CharacterClassEnum value) {
        return (value & characterClass) != 0;
    }

    public bool IsHeroTypeEquals(HeroType value) {
        return value == heroType;
    }

    /// <summary>
    /// Any matches all results, WinOrLose matches a Win or a Lose, and any other value must equal
    /// the stored result.
    /// </summary>
    public bool IsGameResultEquals(GameResultEnum value) {
        return value == GameResultEnum.Any ||
          (value == GameResultEnum.WinOrLose && (gameResult == GameResultEnum.Win || gameResult == GameResultEnum.Lose)) ||
          value == gameResult;
    }

    /// <summary>
    /// One, Two and Three need exactly that many stars; OneOrMore and TwoOrMore are lower bounds.
    /// Any other value passes.
    /// </summary>
    public bool IsGettedStarsEnough(StarEnum needStars) {
        switch (needStars) {
            case StarEnum.One:
                return starsGetted == 1;
            
            case StarEnum.OneOrMore:
                return starsGetted >= 1;
            
            case StarEnum.Two:
                return starsGetted == 2;
            
            case StarEnum.TwoOrMore:
                return starsGetted >= 2;
            
            case StarEnum.Three:
                return starsGetted == 3;
            
            default:
                return true;
        }
    }

    /// <summary>
    /// Fifteen comma-separated fields in a fixed order: mode, episode, result, stars, class, hero,
    /// abilities, deaths, rune, gold gained, gold spent, experience, levels, start, end. Kills add
    /// a sixteenth field.
    /// </summary>
    public string Serialize() {
        var result = new StringBuilder();

        result.Append((int)gameMode);
        result.Append(',');
        result.Append((int)episode);
        result.Append(',');
        result.Append((int)gameResult);
        result.Append(',');
        result.Append(starsGetted);
        result.Append(',');
        result.Append((int)characterClass);
        result.Append(',');
        result.Append((int)heroType);
        result.Append(',');
        result.Append(abilityUseTimes);
        result.Append(',');
        result.Append(deathHeroTimes);
        result.Append(',');
        result.Append(runeGetted);
        result.Append(',');
        result.Append(goldGetted);
        result.Append(',');
        result.Append(goldSpented);
        result.Append(',');
        result.Append(userExperienceGetted);
        result.Append(',');
        result.Append(heroLevelGetted);
        result.Append(',');
        // Invariant culture keeps the decimal mark a '.', so it can't be mistaken for the ','
        // separator.
        result.Append(startTime.ToString(CultureInfo.InvariantCulture));
        result.Append(',');
        result.Append(endTime.ToString(CultureInfo.InvariantCulture));

        // Example: kills {orc: 2, bat: 1} append ',*orc-2;bat-1;*'. Enemy type names must avoid
        // ',', '-', ';', '*' and '|' for the format to read back.
        if (killedEnemys.Count > 0) {
            result.Append(',');
            result.Append('*');

            foreach (var item in killedEnemys) {
                result.Append(item.Key);
                result.Append('-');
                result.Append(item.Value);
                result.Append(';');
            }

            result.Append('*');
        }

        return result.ToString();
    }

    /// <summary>
    /// Returns null for an empty string, and the caller skips such entries. Fields are read by
    /// position, so they must match Serialize's order.
    /// </summary>
    public static GameSessionStatistics Deserialize(string source) {
        if (source.IsNullOrEmpty()) {
            return null;
        }

        var info = source.Split(',');

        var gameMode = (GameModeEnum)Convert.ToInt32(info[0]);

        // The episode field is used only for Adventure sessions; other modes get Any from the mode
        // constructor.
        var result = gameMode == GameModeEnum.Adventure ?
          new GameSessionStatistics((EpisodeEnum)Convert.ToInt32(info[1]), (CharacterClassEnum)Convert.ToInt32(info[4]), (HeroType)Convert.ToInt32(info[5])) :
          new GameSessionStatistics(gameMode, (CharacterClassEnum)Convert.ToInt32(info[4]), (HeroType)Convert.ToInt32(info[5]));

        result.gameResult = (GameResultEnum)Convert.ToInt32(info[2]);
        result.starsGetted = Convert.ToInt32(info[3]);
        result.abilityUseTimes = Convert.ToInt32(info[6]);
        result.deathHeroTimes = Convert.ToInt32(info[7]);
        result.runeGetted = Convert.ToInt32(info[8]);
        result.goldGetted = Convert.ToInt32(info[9]);
        result.goldSpented = Convert.ToInt32(info[10]);
        result.userExperienceGetted = Convert.ToInt32(info[11]);
        result.heroLevelGetted = Convert.ToInt32(info[12]);
        result.startTime = Convert.ToSingle(info[13], CultureInfo.InvariantCulture);
        result.endTime = Convert.ToSingle(info[14], CultureInfo.InvariantCulture);

        // A sixteenth field means kills were written. Trimming '*' and then the trailing ';'
        // before splitting turns '*orc-2;bat-1;*' into 'orc-2;bat-1', which splits into two
        // entries.
        if (info.Length == 16) {
            info = info[15].Trim('*').TrimEnd(';').Split(';');

            foreach (var item in info) {
                var enemyInfo = item.Split('-');

                result.killedEnemys.Add(enemyInfo[0], Convert.ToInt32(enemyInfo[1]));
            }
        }

        return result;
    }
}

/// <summary>
/// Holds one quest's played matches and its own gold and rune counters, with totals over both.
/// </summary>
public class DailyStatistics {
    public const string DAILY_STATISTICS_KEY = "DailyStatistics";
    /// <summary>
    /// 8760 hours is 365 days; this is the default lifetime that IsValid checks.
    /// </summary>
    public const int VALID_DURATION_HOURS = 8760;

    private List<GameSessionStatistics> playedGames;
    private int gettedRune;
    private int gettedGold;
    private int spentedRune;
    private int spentedGold;
    private int validDurationHours;
    private DateTime createTime;

    public DailyStatistics() {
        validDurationHours = VALID_DURATION_HOURS;
        playedGames = new List<GameSessionStatistics>();
        createTime = DateTime.Now;
    }

    public DailyStatistics(int validDurationHours) : this() {
        this.validDurationHours = validDurationHours;
    }

    /// <summary>
    /// Copies the duration and creation time and shares the same playedGames list, so a game added
    /// to either appears in both. The currency counters start at 0.
    /// </summary>
    public DailyStatistics(DailyStatistics source) {
        validDurationHours = source.validDurationHours;
        playedGames = source.playedGames;
        createTime = source.createTime;
    }

    /// <summary>
    /// Valid while fewer than validDurationHours hours have passed since creation, which is 365
    /// days with the default.
    /// </summary>
    public bool IsValid {
        get {
            return (DateTime.Now.Subtract(createTime).TotalHours < validDurationHours);
        }
    }

    public void AddPlayedGame(GameSessionStatistics statistics) {
        playedGames.Add(statistics);
    }

    /// <summary>
    /// Returns a copy, so callers can't change the list; the totals below iterate this copy.
    /// </summary>
    public GameSessionStatistics[] PlayedGames {
        get {
            return playedGames.ToArray();
        }
    }

    public void Clear() {
        playedGames.Clear();
    }

    public void GetGold(int value) {
        gettedGold += value;
    }

    public void GetRune(int value) {
        gettedRune += value;
    }

    public void SpentGold(int value) {
        spentedGold += value;
    }

    public void SpentRune(int value) {
        spentedRune += value;
    }

    /// <summary>
    /// With a null or empty type, sums all kills of every match; otherwise sums only kills of that
    /// type.
    /// </summary>
    public int HowMatchEnemyKilled(string enemyType = null) {
        int result = 0;

        foreach (GameSessionStatistics statistics in PlayedGames) {
            result += enemyType.IsNullOrEmpty() ? statistics.TotalKelledEnemy : statistics.EnemyKilled(enemyType);
        }

        return result;
    }

    public int HeroLevelsGetted {
        get {
            int result = 0;

            foreach (GameSessionStatistics statistics in PlayedGames) {
                result += statistics.heroLevelGetted;
            }

            return result;
        }
    }

    /// <summary>
    /// Counts matches won with this hero; each match adds 0 or 1.
    /// </summary>
    public int WinWithHeroTimes(HeroType heroType) {
        int result = 0;

        foreach (GameSessionStatistics statistics in PlayedGames) {
            result += (statistics.IsHeroTypeEquals(heroType) && statistics.IsGameResultEquals(GameResultEnum.Win))
            ? 1 : 0;
        }

        return result;
    }

    /// <summary>
    /// Uses the flag test, so a won match counts if its class shares any bit with the argument.
    /// </summary>
    public int WinWithCharacterTimes(CharacterClassEnum characterClass) {
        int result = 0;

        foreach (GameSessionStatistics statistics in PlayedGames) {
            result += (statistics.IsValidCharacterClass(characterClass) && statistics.IsGameResultEquals(GameResultEnum.Win))
            ? 1 : 0;
        }

        return result;
    }

    public int AbilityUses {
        get {
            int result = 0;

            foreach (GameSessionStatistics statistics in PlayedGames) {
                result += statistics.abilityUseTimes;
            }

            return result;
        }
    }

    /// <summary>
    /// Adds the directly recorded rune gains to the rune each match recorded.
    /// </summary>
    public int GettedRune {
        get {
            int result = gettedRune;

            foreach (GameSessionStatistics statistics in PlayedGames) {
                result += statistics.runeGetted;
            }

            return result;
        }
    }

    public int GettedUserExperience {
        get {
            int result = 0;

            foreach (GameSessionStatistics statistics in PlayedGames) {
                result += statistics.userExperienceGetted;
            }

            return result;
        }
    }

    public int GettedGold {
        get {
            int result = gettedGold;

            foreach (GameSessionStatistics statistics in PlayedGames) {
                result += statistics.goldGetted;
            }

            return result;
        }
    }

    /// <summary>
    /// Returns only the direct counter; the matches' goldSpented is not summed here.
    /// </summary>
    public int SpentedGold {
        get {
            return spentedGold;
        }
    }

    /// <summary>
    /// Layout: 'hours|createTime&amp;spentGold&amp;spentRune&amp;gettedGold&amp;gettedRune',
    /// followed by '|[game];[game]' if matches exist. The date uses DateTime's default text form.
    /// </summary>
    public string Serialize() {
        var result = new StringBuilder();

        result.Append(validDurationHours);
        result.Append('|');
        result.Append(createTime);
        result.Append('&');
        result.Append(spentedGold);
        result.Append('&');
        result.Append(spentedRune);
        result.Append('&');
        result.Append(gettedGold);
        result.Append('&');
        result.Append(gettedRune);

        if (playedGames.Count > 0) {
            result.Append('|');

            for (int i = 0; i < playedGames.Count; i++) {
                result.Append('[');
                result.Append(playedGames[i].Serialize());
                result.Append(']');

                if (i < playedGames.Count - 1) {
                    result.Append(';');
                }
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Stored under the key prefix plus the quest id, the same key that StatisticsPerDailyQuest
    /// reads and Reset deletes.
    /// </summary>
    public void Save(string dailyQuestId) {
        PlayerPrefs.SetString(DAILY_STATISTICS_KEY + dailyQuestId, Serialize());
        PlayerPrefs.Save();
    }

    public static DailyStatistics Deserialize(string source) {
        var info = source.Split('|');

        var result = new DailyStatistics();

        result.validDurationHours = Convert.ToInt32(info[0]);

        var timeCashInfo = info[1].Split('&');

        // A time part with no '&' holds only the date, and the currency counters stay 0.
        if (timeCashInfo.Length == 1) {
            result.createTime = Convert.ToDateTime(timeCashInfo[0]);
        } else {
            result.createTime = Convert.ToDateTime(timeCashInfo[0]);
            result.spentedGold = Convert.ToInt32(timeCashInfo[1]);
            result.spentedRune = Convert.ToInt32(timeCashInfo[2]);
            result.gettedGold = Convert.ToInt32(timeCashInfo[3]);
            result.gettedRune = Convert.ToInt32(timeCashInfo[4]);
        }

        // A third '|' part holds the matches. It is split on '];[' rather than ';' because each
        // match's kill list uses ';': '[a];[b]' loses its outer brackets and becomes 'a' and 'b'.
        if (info.Length == 3) {
            info = info[2].Trim('[', ']').Split(new[] { "];[" }, StringSplitOptions.None);

            for (int i = 0; i < info.Length; i++) {
                var game = GameSessionStatistics.Deserialize(info[i]);

                if (game != null) {
                    result.playedGames.Add(game);
                }
            }
        }

        return result;
    }
}

/// <summary>
/// The cache and event are static, so quest code can read statistics without an instance; the
/// component itself tracks the running match.
/// </summary>
public class DailyStatisticsManager : SingletonMonoBehaviour<DailyStatisticsManager> {
    private GameSessionStatistics currentGameSession;
    private static Dictionary<string, DailyStatistics> statisticsPerDailyQuest = new Dictionary<string, DailyStatistics>();

    public static event Action OnStatisticsChanged;

    /// <summary>
    /// Loads lazily: the first request for an id reads its saved string or creates a fresh
    /// 8760-hour record, and later requests return the cached object.
    /// </summary>
    public static DailyStatistics StatisticsPerDailyQuest(string dailyQuestId) {
        if (!statisticsPerDailyQuest.ContainsKey(dailyQuestId)) {
            if (PlayerPrefs.HasKey(DailyStatistics.DAILY_STATISTICS_KEY + dailyQuestId)) {
                statisticsPerDailyQuest[dailyQuestId] = DailyStatistics.Deserialize(PlayerPrefs.GetString(DailyStatistics.DAILY_STATISTICS_KEY + dailyQuestId));
            } else {
                statisticsPerDailyQuest[dailyQuestId] = new DailyStatistics(DailyStatistics.VALID_DURATION_HOURS);
            }
        }

        return statisticsPerDailyQuest[dailyQuestId];
    }

    /// <summary>
    /// Removes both the saved string and the cached object, so the next request starts from zero.
    /// </summary>
    public static void Reset(string dailyQuestId) {
        PlayerPrefs.DeleteKey(DailyStatistics.DAILY_STATISTICS_KEY + dailyQuestId);
        PlayerPrefs.Save();
        statisticsPerDailyQuest.Remove(dailyQuestId);
    }

    /// <summary>
    /// Ability, death and kill reports are dropped when no match is running.
    /// </summary>
    public void HeroUseAbility() {
        if (currentGameSession != null) {
            currentGameSession.abilityUseTimes++;
        }
    }

    public void HeroIsDead() {
        if (currentGameSession != null) {
            currentGameSession.deathHeroTimes++;
        }
    }

    public void EnemyIsDead(string enemyType) {
        if (currentGameSession != null) {
            currentGameSession.EnemyKill(enemyType);
        }
    }

    /// <summary>
    /// Only records already in the cache receive the amount; a quest id not yet requested gets
    /// nothing.
    /// </summary>
    public static void GetGold(int value) {
        foreach (var statistics in statisticsPerDailyQuest.Values) {
            statistics.GetGold(value);
        }
    }

    public static void GetRune(int value) {
        foreach (var statistics in statisticsPerDailyQuest.Values) {
            statistics.GetRune(value);
        }
    }

    public static void SpentGold(int value) {
        foreach (var statistics in statisticsPerDailyQuest.Values) {
            statistics.SpentGold(value);
        }
    }

    public static void SpentRune(int value) {
        foreach (var statistics in statisticsPerDailyQuest.Values) {
            statistics.SpentRune(value);
        }
    }

    public static void SaveAllStatistics() {
        foreach (var statisticsInfo in statisticsPerDailyQuest) {
            statisticsInfo.Value.Save(statisticsInfo.Key);
        }
    }

    /// <summary>
    /// Uses the mode constructor, so the episode stays Any even in Adventure mode.
    /// </summary>
    private void GameSessionStarted() {
        currentGameSession = new GameSessionStatistics(GameModeManager.CurrentMode,
                                SelectHeroManager.SelectedCharacterClassType,
                                SelectHeroManager.SelectedHeroType);
    }

    private void GameSessionFinished() {
        // Unsubscribes from all four game events that Start added, before recording the result.
        Relese();

        var starsGetted = 0;

        // Stars count only for a won Adventure match while an AdventureModeManager exists; each
        // true entry in the reward's stars adds one.
        if (GameModeManager.CurrentMode == GameModeEnum.Adventure && SingletonMonoBehaviour<AdventureModeManager>.DoesInstanceExist()) {
            if (GameManager.ResultGame.Equals(GameResultEnum.Win)) {
                var reward = SingletonMonoBehaviour<AdventureModeManager>.Instance.CurrentReward;

                foreach (var star in reward.stars) {
                    if (star) {
                        starsGetted++;
                    }
                }
            }
        }

        if (currentGameSession != null) {
            currentGameSession.GameSessionDone(GameManager.ResultGame.Value, starsGetted);

            // The same session object goes into every cached record. All records are saved before
            // the session is dropped and listeners run.
            foreach (var statistics in statisticsPerDailyQuest.Values) {
                statistics.AddPlayedGame(currentGameSession);
            }

            SaveAllStatistics();
            currentGameSession = null;

            if (OnStatisticsChanged != null) {
                OnStatisticsChanged();
            }
        }
    }

    private void UserExperienceChanged(int value, int difference) {
        if (difference > 0) {
            currentGameSession.userExperienceGetted += difference;
        }
    }

    private void HeroLevelUp(GamePerson person, int level) {
        currentGameSession.heroLevelGetted++;
    }

    private void Start() {
        GameManager.OnStartGame += GameSessionStarted;
        GameManager.OnGameOver += GameSessionFinished;
        PlayersManager.OnUserExperienceChanged += UserExperienceChanged;
        HeroManager.OnHeroLevelChanged += HeroLevelUp;
    }

    private void Relese() {
        GameManager.OnStartGame -= GameSessionStarted;
        GameManager.OnGameOver -= GameSessionFinished;
        PlayersManager.OnUserExperienceChanged -= UserExperienceChanged;
        HeroManager.OnHeroLevelChanged -= HeroLevelUp;
    }

    protected override void OnDestroy() {
        Relese();

        // Clears every subscriber of the static event, from any class.
        OnStatisticsChanged = null;
        base.OnDestroy();
    }

    private void OnApplicationPause(bool state) {
        // Saves when the app is paused (state true), not when it resumes.
        if (state) {
            Debugging.DebugLog(name, "Save statistics by OnApplicationPause");
            SaveAllStatistics();
        }
    }

    private void OnApplicationQuit() {
        Debugging.DebugLog(name, "Save statistics by OnApplicationQuit");
        SaveAllStatistics();
    }
}
