/*
 * Daily quest condition that is met once the user experience gained for the quest reaches
 * needUserExperience and any chained condition is also met. Its current and target values cover
 * only this step.
 */
using System.Linq;
using UnityEngine;


public class GetUserExperienceDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private int needUserExperience;

    public override bool IsDoneFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).GettedUserExperience >= this.needUserExperience && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    /// <summary>
    /// This step's fraction is capped at 1 and then added to the chain's value. A target of 200
    /// with 50 experience gained gives 0.25 plus the next condition's value.
    /// </summary>
    public override float ProgressFor(string dailyQuestId)
    {
        return Mathf.Min(1f, (float)DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).GettedUserExperience / (float)this.needUserExperience) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).GettedUserExperience;
    }

    public override int TargetProgress
    {
        get
        {
            return this.needUserExperience;
        }
    }
}
