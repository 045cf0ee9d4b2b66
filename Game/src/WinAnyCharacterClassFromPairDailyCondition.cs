/*
 * Daily quest condition that is met when wins with either of two character classes, added
 * together, reach needWinTimes and any chained condition is met. Current and target values are
 * summed along the chain.
 */
using System.Linq;
using UnityEngine;


public class WinAnyCharacterClassFromPairDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private CharacterClassEnum firstHeroCharacterClass;
    [SerializeField]
    private CharacterClassEnum secondHeroCharacterClass;
    [SerializeField]
    private int needWinTimes;

    public override bool IsDoneFor(string dailyQuestId)
    {
        // Wins with the first and the second class are summed, so 1 and 2 wins against a target of
        // 3 complete this step.
        return DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithCharacterTimes(this.firstHeroCharacterClass) + DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithCharacterTimes(this.secondHeroCharacterClass) >= this.needWinTimes && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    public override float ProgressFor(string dailyQuestId)
    {
        // The summed wins are divided by needWinTimes and capped at 1, then the chain's progress
        // is added. Two wins of 4 give 0.5.
        return Mathf.Min(1f, (float)(DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithCharacterTimes(this.firstHeroCharacterClass) + DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithCharacterTimes(this.secondHeroCharacterClass)) / (float)this.needWinTimes) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        // The cap covers only this step's wins. needWinTimes 3, 2 wins and 4 from the chain
        // report 6.
        return Mathf.Min(needWinTimes, DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithCharacterTimes(this.firstHeroCharacterClass) + DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).WinWithCharacterTimes(this.secondHeroCharacterClass)) + ((this.nextCondition == null) ? 0 : this.nextCondition.CurrentProgressFor(dailyQuestId));
    }

    public override int TargetProgress
    {
        get
        {
            // Adds needWinTimes to the chain's target, matching CurrentProgressFor, which also
            // sums along the chain.
            return needWinTimes + ((this.nextCondition == null) ? 0 : this.nextCondition.TargetProgress);
        }
    }
}
