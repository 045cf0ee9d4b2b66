using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records a currency credit caused by finishing the daily quest with this id.
/// </summary>
class DailyQuestDoneReasonChange : ReasonChange
{
    private readonly string id;

    public DailyQuestDoneReasonChange(int currentValue, int changeAmount, string id) : base(currentValue, changeAmount)
    {
        this.id = id;
    }

    public override string Serialize
    {
        get
        {
            // Joins the runtime type name, the base serialization and the quest id with commas.
            return GetType() + "," + base.Serialize + "," + id;
        }
    }
}

/// <summary>
/// Daily quest whose progress is read from per-id statistics through its condition chain.
/// </summary>
public class DailyQuest : MonoBehaviour
{
    /// <summary>
    /// Unique id for DailyQuest
    /// </summary>
    [SerializeField]
    private string id = "<enter id>";
    /// <summary>
    /// Title for DailyQuest. Also as key in localization
    /// </summary>
    [SerializeField]
    private string title = "<enter title>";
    /// <summary>
    /// Type of dailyquest. About it final day reward depends on daily quests types
    /// </summary>
    [SerializeField]
    private QuestType type = QuestType.Other;
    /// <summary>
    /// Icon name for DailyQuest
    /// </summary>
    [SerializeField]
    private string iconName;
    /// <summary>
    /// Reward type for DailyQuest
    /// </summary>
    [SerializeField]
    private PriceTypeEnum awardType;
    /// <summary>
    /// Reward amount for DailyQuest
    /// </summary>
    [SerializeField]
    private int award;
    /// <summary>
    /// Condition to enable reward for DailyQuest
    /// </summary>
    [SerializeField]
    private DailyQuestConditionBase condition;
    /// <summary>
    /// Need player be has a valid episode progress to get this daily quest in quests queue
    /// </summary>
    [SerializeField]
    private int validEpisode;
    /// <summary>
    /// Need player be has a valid stage progress to get this daily quest in quests queue
    /// </summary>
    [SerializeField]
    private int validStage;

    /// <summary>
    /// Callback that sets by manager. Remove and try get new daily quest
    /// </summary>
    private NeedRemoveFromQueue needRemoveCallback;
    /// <summary>
    /// Callback that sets by manager. Try replace self to another daily quest
    /// </summary>
    private TryReplaceAtQueue tryReplaceCallback;

    /// <summary>
    /// Get unique id for DailyQuest
    /// </summary>
    public string Id
    {
        get
        {
            return this.id;
        }
    }

    /// <summary>
    /// Get title for DailyQuest
    /// </summary>
    public string Title
    {
        get
        {
            return this.title;
        }
    }
    /// <summary>
    /// Get daily quest type
    /// </summary>
    public QuestType Type
    {
        get
        {
            return this.type;
        }
    }
    /// <summary>
    /// Get daily quest icon name
    /// </summary>
    public string IconName
    {
        get
        {
            return this.iconName;
        }
    }
    /// <summary>
    /// Get amount for reward
    /// </summary>
    public int Award
    {
        get
        {
            return this.award;
        }
    }
    /// <summary>
    /// Get type for reward
    /// </summary>
    public PriceTypeEnum AwardType
    {
        get
        {
            return this.awardType;
        }
    }
    /// <summary>
    /// Get episode validation count
    /// </summary>
    public int ValidEpisode
    {
        get
        {
            return this.validEpisode;
        }
    }
    /// <summary>
    /// Get stage validation count
    /// </summary>
    public int ValidStage
    {
        get
        {
            return this.validStage;
        }
    }

    /// <summary>
    /// Init daily quest callbacks
    /// </summary>
    public void Init(NeedRemoveFromQueue needRemoveCallback, TryReplaceAtQueue tryReplaceCallback)
    {
        // Until these are set, TryGetAward and TryReplace still reset statistics but tell no
        // manager.
        this.needRemoveCallback = needRemoveCallback;
        this.tryReplaceCallback = tryReplaceCallback;
    }

    /// <summary>
    /// Trying get award for daily quest
    /// </summary>
    public bool TryGetAward()
    {
        // Nothing changes while the chain is unfinished.
        if (this.IsDone)
        {
            // The award is credited before the quest leaves the queue.
            this.GetAward();
            if (needRemoveCallback != null)
            {
                needRemoveCallback(this);
            }
            // Clearing the callback stops a later call from removing the quest again.
            needRemoveCallback = null;
            // The statistics for this id restart from zero once the award is taken.
            DailyStatisticsManager.Reset(id);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Receives an award
    /// </summary>

    private void GetAward()
    {
        // Only Gold and Rune credit anything; other award types are still logged.
        if (this.awardType == PriceTypeEnum.Gold)
        {
            // The balance is read while the arguments are built, so the reason records the amount
            // before the credit.
            SingletonMonoBehaviour<PlayersManager>.Instance.CreditGold(this.award, new DailyQuestDoneReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Gold, this.award, this.id));
        }
        if (this.awardType == PriceTypeEnum.Rune)
        {
            SingletonMonoBehaviour<PlayersManager>.Instance.CreditRune(this.award, new DailyQuestDoneReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Rune, this.award, this.id));
        }
        Dictionary<string, object> paramMap = new Dictionary<string, object>
        {
            { "questId", this.id },
            { "awardType", this.awardType.ToString() },
            { "award", this.award }
        };
        AnalyticsManager.LogEvent("Daily quest get award", paramMap, AnalyticsPlugins.Both);
    }

    /// <summary>
    /// Trying replace self to another daily quest
    /// </summary>
    public string TryReplace()
    {
        // Without a callback the result is an empty string.
        string result = string.Empty;
        if (tryReplaceCallback != null)
        {
            result = tryReplaceCallback(this);
        }
        // Only the first call reaches the manager.
        tryReplaceCallback = null;
        // Statistics are reset whether or not a replacement was made.
        DailyStatisticsManager.Reset(id);
        return result;
    }

    public bool IsDone
    {
        get
        {
            return this.condition.IsDoneFor(this.id);
        }
    }

    public float Progress
    {
        get
        {
            // Divides the chain's summed shares by its step count to give a value from 0 to 1. Two
            // steps at 0.6 and 1 give 1.6 / 2 = 0.8.
            return this.condition.ProgressFor(this.id) / this.condition.Count;
        }
    }

    public int CurrentProgress
    {
        get
        {
            return this.condition.CurrentProgressFor(this.id);
        }
    }

    public int TargetProgress
    {
        get
        {
            return this.condition.TargetProgress;
        }
    }

    public string Description
    {
        get
        {
            // The condition's description is passed through Localized() before display.
            return this.condition.Description.Localized();
        }
    }
}
