/*
 * Daily quest condition that counts won Adventure games meeting the death and star requirements.
 * It is met when that count reaches count and any chained condition is met. Progress values are
 * summed along the chain, and each step's fraction is capped at 1.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Complete episode with some conditions
/// </summary>
public class SeriesEpisodesDailyCondition : DailyQuestConditionBase
{
    /// <summary>
    /// How many times need to complete episode with specific condition
    /// </summary>
    [SerializeField]
    private int count;
    /// <summary>
    /// Need complete episode without hero dies
    /// </summary>
    [SerializeField]
    private bool dontDie;
    /// <summary>
    /// Need complete episode with stars getted
    /// </summary>
    [SerializeField]
    private StarEnum needStars;

    public override bool IsDoneFor(string dailyQuestId)
    {
        return DoneEpisodeCountFor(dailyQuestId) >= count && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    public override float ProgressFor(string dailyQuestId)
    {
        // A count of 2 with 3 qualifying wins gives min(1, 1.5) = 1 for this step before the chain
        // is added.
        return Mathf.Min(1f, (float)DoneEpisodeCountFor(dailyQuestId) / (float)count) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        return DoneEpisodeCountFor(dailyQuestId) + ((this.nextCondition == null) ? 0 : this.nextCondition.CurrentProgressFor(dailyQuestId));
    }

    public override int TargetProgress
    {
        get
        {
            return count + ((this.nextCondition == null) ? 0 : this.nextCondition.TargetProgress);
        }
    }

    /// <summary>
    /// A game counts only if it is an Adventure win, has zero hero deaths when dontDie is set, and
    /// passes IsGettedStarsEnough for needStars.
    /// </summary>
    private int DoneEpisodeCountFor(string dailyQuestId)
    {
        int result = 0;
        GameSessionStatistics[] playedGames = DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).PlayedGames;
        foreach (GameSessionStatistics session in playedGames)
        {
            if (session.IsGameModeEquals(GameModeEnum.Adventure) && session.IsGameResultEquals(GameResultEnum.Win))
            {
                // With dontDie false the death count is not checked, so a win with 3 hero deaths
                // still counts.
                if (!dontDie || session.deathHeroTimes == 0)
                {
                    if (session.IsGettedStarsEnough(needStars))
                    {
                        result++;
                    }
                }
            }
        }
        return result;
    }
}
