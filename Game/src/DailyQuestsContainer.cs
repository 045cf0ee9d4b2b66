/*
 * Holds the daily quests attached to this object and picks quest ids for the quest manager. A
 * quest is a candidate only if its Normal stage has no settings or that stage's unlock condition
 * is done. New picks take one random candidate for each type not already held. A replacement takes
 * the free candidates of one type. Both then drop random entries until the requested count
 * remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyQuestsContainer : MonoBehaviour {
    [SerializeField]
    private List<DailyQuest> quests;

    public List<DailyQuest> Quests {
        get {
            // Filled lazily, only when the serialized list is null: it takes every DailyQuest
            // component on this object and hides each one in the inspector.
            if (quests == null) {
                quests = new List<DailyQuest>(GetComponents<DailyQuest>());

                foreach (var item in quests) {
                    item.hideFlags = HideFlags.HideInInspector;
                }
            }

            return quests;
        }
    }

    /// <summary>
    /// Keeps the order of ids and skips ids with no matching quest. An id given twice adds its
    /// quest twice.
    /// </summary>
    public DailyQuest[] GetBy(string[] ids) {
        var result = new List<DailyQuest>();

        for (int i = 0; i < ids.Length; i++) {
            var quest = quests.Find(q => q.Id.Equals(ids[i]));

            if (quest != null) {
                result.Add(quest);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Returns ids of all valid quests of the type whose id is not in filterIds, so passing the
    /// current ids keeps already held quests out.
    /// </summary>
    public List<string> GetNextQuestIdsByType(int count, string[] filterIds, QuestType resultType) {
        var result = new List<string>();
        var findIds = new List<string>(filterIds);

        var newQuests = GetValidQuestsByType(resultType);

        foreach (var quest in newQuests) {
            if (!findIds.Contains(quest.Id)) {
                result.Add(quest.Id);
            }
        }

        while (result.Count > count) {
            result.RemoveAt(Random.Range(0, result.Count));
        }

        return result;
    }

    public List<string> GetNextQuestIds(int count, string[] filterIds) {
        var result = new List<string>();

        // Types of the quests named by filterIds are excluded, so each new id brings a type not
        // already held.
        var quests = GetBy(filterIds);
        var usedQuestTypes = new List<QuestType>();

        foreach (var item in quests) {
            usedQuestTypes.Add(item.Type);
        }

        var questTypeList = System.Enum.GetValues(typeof(QuestType));

        foreach (QuestType questType in questTypeList) {
            if (!usedQuestTypes.Contains(questType)) {
                var newQuests = GetValidQuestsByType(questType);
                if (newQuests.Count > 0) {
                    result.Add(newQuests[Random.Range(0, newQuests.Count)].Id);
                }
            }
        }

        // Trims at random, not from the end: with three free types and count 1, two random picks
        // are dropped.
        while (result.Count > count) {
            result.RemoveAt(Random.Range(0, result.Count));
        }

        return result;
    }

    /// <summary>
    /// Same as the id-based overload, but the excluded types are given directly.
    /// </summary>
    public List<string> GetNextQuestIds(int count, QuestType[] filterTypes) {
        var result = new List<string>();
        var usedQuestTypes = new List<QuestType>(filterTypes);

        var questTypeList = System.Enum.GetValues(typeof(QuestType));

        foreach (QuestType questType in questTypeList) {
            if (!usedQuestTypes.Contains(questType)) {
                var newQuests = GetValidQuestsByType(questType);
                if (newQuests.Count > 0) {
                    result.Add(newQuests[Random.Range(0, newQuests.Count)].Id);
                }
            }
        }

        while (result.Count > count) {
            result.RemoveAt(Random.Range(0, result.Count));
        }

        return result;
    }

    private List<string> GetIdsByType(QuestType type) {
        var result = new List<string>();

        foreach (var quest in Quests) {
            if (quest.Type == type) {
                result.Add(quest.Id);
            }
        }

        return result;
    }

    private List<DailyQuest> GetValidQuestsByType(QuestType type) {
        var result = new List<DailyQuest>();

        foreach (var quest in Quests) {
            if (quest.Type.Equals(type)) {
                var stageSettigns = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageSettings(quest.ValidEpisode, quest.ValidStage, StageType.Normal);

                // A quest is valid when no Normal stage settings exist for its episode and stage,
                // or when that stage's unlock condition is done.
                if (stageSettigns == null || stageSettigns.ConditionUnlock.IsDone()) {
                    result.Add(quest);
                }
            }
        }

        return result;
    }
}
