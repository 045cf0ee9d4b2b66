/*
 * Daily quest condition that is met when the recorded kills of the configured enemyType reach
 * killTimes and any chained condition is also met.
 */
using System.Linq;
using UnityEngine;


public class KillEnemiesDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private string enemyType;
    [SerializeField]
    private int killTimes;

    /// <summary>
    /// A null or empty enemyType never completes this step, and in that case the statistics are not
    /// read at all.
    /// </summary>
    public override bool IsDoneFor(string dailyQuestId)
    {
        return !this.enemyType.IsNullOrEmpty() && DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).HowMatchEnemyKilled(this.enemyType) >= killTimes && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    public override float ProgressFor(string dailyQuestId)
    {
        // With no enemyType the kill count is 0, so this step adds 0 to the chained progress.
        // Three kills out of six add 0.5.
        return Mathf.Min(1f, (float)((this.enemyType.IsNullOrEmpty()) ? 0 : DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).HowMatchEnemyKilled(this.enemyType)) / (float)this.killTimes) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        return (this.enemyType.IsNullOrEmpty()) ? 0 : DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).HowMatchEnemyKilled(enemyType);
    }

    public override int TargetProgress
    {
        get
        {
            return this.killTimes;
        }
    }
}
