/*
 * Daily quest condition that is met when wins with either of two hero types, added together, reach
 * needWinTimes and any chained condition is met. Current and target values are summed along the
 * chain.
 */
using System.Linq;
using UnityEngine;


public class WinAnyHeroFromPairDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private HeroType firstHeroType;
    [SerializeField]
    private HeroType secondHeroType;
    [SerializeField]
    private int needWinTimes;

    public override bool IsDoneFor(string dailyQuestId)
    {
        // Wins with the first and the second hero type are summed, so 2 and 0 wins against a
        // target of 2 complete this step.
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.firstHeroType) + DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.secondHeroType) >= this.needWinTimes && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    public override float ProgressFor(string dailyQuestId)
    {
        // This step contributes the summed wins over needWinTimes, capped at 1. Three wins of 2
        // give 1, not 1.5.
        return Mathf.Min(1f, (float)(DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.firstHeroType) + DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.secondHeroType)) / (float)this.needWinTimes) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        // The cap covers only this condition's wins. needWinTimes 3, 2 wins and 4 from the chain
        // report 6.
        return Mathf.Min(needWinTimes, DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.firstHeroType) + DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithHeroTimes(this.secondHeroType)) + ((this.nextCondition == null) ? 0 : this.nextCondition.CurrentProgressFor(dailyQuestId));
    }

    public override int TargetProgress
    {
        get
        {
            // This target matches CurrentProgressFor, which also adds the chain's values.
            return needWinTimes + ((this.nextCondition == null) ? 0 : this.nextCondition.TargetProgress);
        }
    }
}
