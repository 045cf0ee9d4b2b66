/*
 * Daily quest condition that is met when wins with one hero type reach needWinTimes and any
 * chained condition is met. Progress, current and target values are summed along the chain.
 */
using System.Linq;
using UnityEngine;


public class WinHeroDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private HeroType heroType;
    [SerializeField]
    private int needWinTimes;

    public override bool IsDoneFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.heroType) >= this.needWinTimes && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    public override float ProgressFor(string dailyQuestId)
    {
        // One win against a target of 4 gives 0.25 for this step, capped at 1 before the chain is
        // added.
        return Mathf.Min(1f, (float)DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.heroType) / (float)this.needWinTimes) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        // Capping at needWinTimes keeps this step from reporting more than its target; a target of
        // 2 with 6 wins reports 2.
        return Mathf.Min(needWinTimes, DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.heroType)) + ((this.nextCondition == null) ? 0 : this.nextCondition.CurrentProgressFor(dailyQuestId));
    }

    public override int TargetProgress
    {
        get
        {
            return needWinTimes + ((this.nextCondition == null) ? 0 : this.nextCondition.TargetProgress);
        }
    }
}
