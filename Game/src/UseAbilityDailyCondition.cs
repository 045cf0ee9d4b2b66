/*
 * Daily quest condition that is met once the ability uses recorded for the quest reach
 * useAbilityTimes and any chained condition is met. Its current and target values cover only this
 * step.
 */
using System.Linq;
using UnityEngine;


public class UseAbilityDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private int useAbilityTimes;

    public override bool IsDoneFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).AbilityUses >= this.useAbilityTimes && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    /// <summary>
    /// Using abilities 5 times against a target of 10 gives 0.5. Going over the target still adds
    /// only 1 before the chain's progress is added.
    /// </summary>
    public override float ProgressFor(string dailyQuestId)
    {
        return Mathf.Min(1f, (float)DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).AbilityUses / (float)this.useAbilityTimes) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).AbilityUses;
    }

    public override int TargetProgress
    {
        get
        {
            return this.useAbilityTimes;
        }
    }
}
