/*
 * Keeps the player's daily quests in PlayerPrefs as two '|'-joined id strings, one for current
 * quests and one for done quests. Awake hands each quest its remove and replace callbacks. It then
 * tops up the current list from the container: the whole pool on first run, otherwise one quest
 * per elapsed day. When statistics change, a scan moves finished quests into the done list. Gold
 * and rune changes are forwarded to the daily statistics. Filling or removing quests clears
 * pending notifications.
 */
using System;
using UnityDebugging;
using System.Collections.Generic;
using UnityEngine;

public class DailyQuestsManager : SingletonMonoBehaviour<DailyQuestsManager> {
    [SerializeField]
    private DailyQuestsContainer questsContainer;
    private bool newQuestGetted;
    [SerializeField]
    private int maxQuestPoolSize = 3;

    /// <summary>
    /// Read from PlayerPrefs on every access, so later reads in a method see the latest write, and
    /// an empty string yields an empty array. Ids must not contain '|', since the getter splits on
    /// it.
    /// </summary>
    public static string[] CurrentQuestIds {
        get {
            string info = PlayerPrefs.GetString("currentQuests", string.Empty);
            return info.IsNullOrEmpty() ? new string[0] : info.Split('|');
        }

        private set {
            string questIds = string.Empty;

            // Each id is followed by '|' and the last one is trimmed: {a, b} becomes 'a|b'. Null
            // or empty stores an empty string.
            if (value != null && value.Length > 0) {
                for (int i = 0; i < value.Length; i++) {
                    questIds += value[i] + '|';
                }
            }

            PlayerPrefs.SetString("currentQuests", questIds.TrimEnd('|'));
            PlayerPrefs.Save();
        }
    }

    public static string[] DoneQuestIds {
        get {
            string info = PlayerPrefs.GetString("doneQuests", string.Empty);
            return info.IsNullOrEmpty() ? new string[0] : info.Split('|');
        }

        private set {
            string questIds = string.Empty;

            if (value != null && value.Length > 0) {
                for (int i = 0; i < value.Length; i++) {
                    questIds += value[i] + '|';
                }
            }

            PlayerPrefs.SetString("doneQuests", questIds.TrimEnd('|'));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Clears each listed quest's saved statistics first, because the id lists are needed to find
    /// them, then deletes the lists and day stamps.
    /// </summary>
    public static void Reset() {
        var currentIds = CurrentQuestIds;

        for (int i = 0; i < currentIds.Length; i++) {
            DailyStatisticsManager.Reset(currentIds[i]);
        }

        var doneIds = DoneQuestIds;

        for (int i = 0; i < doneIds.Length; i++) {
            DailyStatisticsManager.Reset(doneIds[i]);
        }

        PlayerPrefs.DeleteKey("currentQuests");
        PlayerPrefs.DeleteKey("doneQuests");
        PlayerPrefs.DeleteKey("lastGetNewQuestDay");
        PlayerPrefs.DeleteKey("lastReplaceQuestDay");
        PlayerPrefs.DeleteKey("firstInitQuestListDone");
        PlayerPrefs.Save();

        SingletonMonoBehaviour<NotificationManager>.Instance.ClearAllNotifications();
    }

    public DailyQuest[] CurrentQuests {
        get {
            return questsContainer.GetBy(CurrentQuestIds);
        }
    }

    public DailyQuest CurrentQuest(string questId) {
        var quests = questsContainer.GetBy(CurrentQuestIds);

        foreach (var quest in quests) {
            if (quest.Id.Equals(questId)) {
                return quest;
            }
        }

        return null;
    }

    protected override void Awake() {
        base.Awake();

        NotificationManager.OnAllNotificationsCanceled += ReinitNotification;

        // Hands each quest the callbacks it uses to leave the current list or be swapped out of
        // it.
        foreach (var quest in questsContainer.Quests) {
            quest.Init(RemoveFromCurrent, ReplaceAtCurrent);
        }

        if (CurrentQuestIds.Length < maxQuestPoolSize) {
            // A missing stamp reads as yesterday, giving 1, so a fresh install reaches the fill
            // below.
            int day = DaysSince("lastGetNewQuestDay");

            if (day > 0) {
                // First run fills every free slot; after that, one quest per elapsed day up to the
                // free slots. With a pool of 3, 1 current quest and 5 days passed, min(5, 2) gives
                // 2.
                int count = TryFirstInit ? maxQuestPoolSize - CurrentQuestIds.Length : Mathf.Min(day, maxQuestPoolSize - CurrentQuestIds.Length);

                var newIds = questsContainer.GetNextQuestIds(count, CurrentQuestIds);

                // New ids go first, followed by the quests already held.
                newIds.AddRange(CurrentQuestIds);

                CurrentQuestIds = newIds.ToArray();

                PlayerPrefs.SetInt("lastGetNewQuestDay", DateTime.Now.DayOfYear);
                PlayerPrefs.Save();

                SingletonMonoBehaviour<NotificationManager>.Instance.ClearAllNotifications();
            }
        } else {
            // Stamping today while the pool is full means a slot freed later is refilled no sooner
            // than the next day's Awake.
            PlayerPrefs.SetInt("lastGetNewQuestDay", DateTime.Now.DayOfYear);
            PlayerPrefs.Save();

            SingletonMonoBehaviour<NotificationManager>.Instance.ClearAllNotifications();
        }

        DailyStatisticsManager.OnStatisticsChanged += CheckQuestsProgress;

        PlayersManager.OnRuneCountChanged += RuneChanged;
        PlayersManager.OnGoldCountChanged += GoldChanged;
    }

    private void ReinitNotification() {
        if (CurrentQuestIds.Length < maxQuestPoolSize) {
            SingletonMonoBehaviour<NotificationManager>.Instance.AddLocalNotification(GetComponent<NotificationContainer>());
        }
    }

    /// <summary>
    /// Reading this has a side effect: the first read stores the key and returns true, and every
    /// later read returns false.
    /// </summary>
    private bool TryFirstInit {
        get {
            if (PlayerPrefs.HasKey("firstInitQuestListDone")) {
                return false;
            }

            PlayerPrefs.SetInt("firstInitQuestListDone", 1);
            PlayerPrefs.Save();

            return true;
        }
    }

    /// <summary>
    /// A positive change counts as a gain and a negative one as spending, passed as a positive
    /// amount; zero is ignored.
    /// </summary>
    private void RuneChanged(int value, int changeAmount) {
        if (changeAmount > 0) {
            DailyStatisticsManager.GetRune(changeAmount);
        } else if (changeAmount < 0) {
            DailyStatisticsManager.SpentRune(-changeAmount);
        }
    }

    private void GoldChanged(int value, int changeAmount) {
        if (changeAmount > 0) {
            DailyStatisticsManager.GetGold(changeAmount);
        } else if (changeAmount < 0) {
            DailyStatisticsManager.SpentGold(-changeAmount);
        }
    }

    /// <summary>
    /// Returns the new id on success. If a swap was already made today, the quest isn't current, or
    /// no other valid quest of its type exists, the quest leaves both lists and an empty string is
    /// returned.
    /// </summary>
    private string ReplaceAtCurrent(DailyQuest quest) {
        string result = string.Empty;

        if (CanReplace) {
            var currentIds = CurrentQuestIds;

            for (int i = 0; i < currentIds.Length; i++) {
                if (currentIds[i].Equals(quest.Id)) {
                    // Filtering by all current ids keeps the swap from picking this quest or
                    // another one already held. With count 1 the list holds at most one id, so the
                    // random index is 0.
                    var findIds = questsContainer.GetNextQuestIdsByType(1, currentIds, quest.Type);

                    if (findIds.Count > 0) {
                        result = currentIds[i] = findIds[UnityEngine.Random.Range(0, findIds.Count)];

                        PlayerPrefs.SetInt("lastReplaceQuestDay", DateTime.Now.DayOfYear);
                        PlayerPrefs.Save();

                        CurrentQuestIds = currentIds;

                        return result;
                    }
                }
            }
        }

        RemoveFromCurrent(quest);

        return result;
    }

    /// <summary>
    /// True when today is after the last swap day, counting across the new year. The default of
    /// yesterday lets a player who never swapped do so.
    /// </summary>
    private bool CanReplace {
        get {
            return DaysSince("lastReplaceQuestDay") > 0;
        }
    }

    /// <summary>
    /// Days from the day of the year stored under the key to today; a stored day after today's is
    /// one of last year. A missing key reads as yesterday.
    /// </summary>
    private static int DaysSince(string dayKey) {
        int day = DateTime.Now.DayOfYear - PlayerPrefs.GetInt(dayKey, DateTime.Now.DayOfYear - 1);
        // Example: stored day 360 and today day 5 after a 365-day year give 5 - 360 = -355, plus
        // 365 = 10.
        if (day < 0) day += DateTime.IsLeapYear(DateTime.Now.Year - 1) ? 366 : 365;
        return day;
    }

    private void RemoveFromCurrent(DailyQuest quest) {
        // Removes the id from the current list and then from the done list, reusing one buffer for
        // both.
        var currentQuestIds = new List<string>(CurrentQuestIds);

        currentQuestIds.Remove(quest.Id);

        CurrentQuestIds = currentQuestIds.ToArray();

        currentQuestIds.Clear();
        currentQuestIds.AddRange(DoneQuestIds);
        currentQuestIds.Remove(quest.Id);

        DoneQuestIds = currentQuestIds.ToArray();

        SingletonMonoBehaviour<NotificationManager>.Instance.ClearAllNotifications();
    }

    private void CheckQuestsProgress() {
        var quests = CurrentQuests;
        var doneQuests = new List<string>(DoneQuestIds);

        // Only quests not yet in the done list are checked, so the analytics event is logged once
        // per completion.
        foreach (var quest in quests) {
            if (!doneQuests.Contains(quest.Id)) {
                if (quest.IsDone) {
                    doneQuests.Add(quest.Id);

                    var eventPrameters = new Dictionary<string, object> {
                        { "questId", quest.Id }
                    };

                    AnalyticsManager.LogEvent("Daily quest done", eventPrameters, AnalyticsPlugins.Facebook);
                }
            }
        }

        DoneQuestIds = doneQuests.ToArray();
    }

    protected override void OnDestroy() {
        DailyStatisticsManager.SaveAllStatistics();

        NotificationManager.OnAllNotificationsCanceled -= ReinitNotification;
        DailyStatisticsManager.OnStatisticsChanged -= CheckQuestsProgress;

        PlayersManager.OnRuneCountChanged -= RuneChanged;
        PlayersManager.OnGoldCountChanged -= GoldChanged;

        base.OnDestroy();
    }
}
