/*
 * Daily quest condition that is met once the hero levels gained for the quest reach
 * needGetHeroLevelUpTimes and any chained next condition is also met. Its current and target
 * values cover only this step.
 */
using System.Linq;
using UnityEngine;


public class GetHeroLevelUpDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private int needGetHeroLevelUpTimes;

    public override bool IsDoneFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).HeroLevelsGetted >= this.needGetHeroLevelUpTimes && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    /// <summary>
    /// Adds this step's share, capped at 1, to the chain's sum. With a target of 4 and 2 levels
    /// gained, this step gives 0.5 plus the next condition's value.
    /// </summary>
    public override float ProgressFor(string dailyQuestId)
    {
        return Mathf.Min(1f, (float)DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).HeroLevelsGetted / (float)this.needGetHeroLevelUpTimes) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).HeroLevelsGetted;
    }

    public override int TargetProgress
    {
        get
        {
            return this.needGetHeroLevelUpTimes;
        }
    }
}
