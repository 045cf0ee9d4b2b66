/*
 * Daily quest condition that is met once the gold spent for the quest reaches needSpendGold and
 * any chained condition is met. Its current and target values cover only this step.
 */
using System.Linq;
using UnityEngine;


public class SpendGoldDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private int needSpendGold;

    public override bool IsDoneFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).SpentedGold >= this.needSpendGold && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    /// <summary>
    /// Spending 300 against a target of 1000 gives 0.3, capped at 1, plus the next condition's
    /// progress.
    /// </summary>
    public override float ProgressFor(string dailyQuestId)
    {
        return Mathf.Min(1f, (float)DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).SpentedGold / (float)this.needSpendGold) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).SpentedGold;
    }

    public override int TargetProgress
    {
        get
        {
            return this.needSpendGold;
        }
    }
}
