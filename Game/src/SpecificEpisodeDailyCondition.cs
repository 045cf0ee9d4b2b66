/*
 * Daily quest condition that is met by one Adventure win in the configured episode that also meets
 * the death and star requirements, plus any chained condition. This step's progress is 0 or 1 with
 * no partial value, and its target is 1 added to the chain's target.
 */
using UnityEngine;

public class SpecificEpisodeDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private EpisodeEnum episode;
    [SerializeField]
    private bool dontDie;
    [SerializeField]
    private StarEnum needStars;

    public override bool IsDoneFor(string dailyQuestId)
    {
        return this.IsDoneEpisodeFor(dailyQuestId) && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    public override float ProgressFor(string dailyQuestId)
    {
        // A finished step followed by an unfinished chained one gives 1 + 0 = 1, while Count for
        // this two-step chain is 2, so DailyQuest.Progress shows 0.5.
        return (this.IsDoneEpisodeFor(dailyQuestId) ? 1f : 0f) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        return (this.IsDoneEpisodeFor(dailyQuestId) ? 1 : 0) + ((this.nextCondition == null) ? 0 : this.nextCondition.CurrentProgressFor(dailyQuestId));
    }

    public override int TargetProgress
    {
        get
        {
            return 1 + ((this.nextCondition == null) ? 0 : this.nextCondition.TargetProgress);
        }
    }

    /// <summary>
    /// Stops at the first matching game, since one is enough; further wins in the episode do not
    /// raise progress.
    /// </summary>
    private bool IsDoneEpisodeFor(string dailyQuestId)
    {
        bool result = false;
        GameSessionStatistics[] playedGames = DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).PlayedGames;
        foreach (GameSessionStatistics session in playedGames)
        {
            if (session.IsGameModeEquals(GameModeEnum.Adventure) && session.IsGameResultEquals(GameResultEnum.Win) && session.IsEpisodeEquals(this.episode))
            {
                if (!this.dontDie || session.deathHeroTimes == 0)
                {
                    if (session.IsGettedStarsEnough(this.needStars))
                    {
                        result = true;
                        break;
                    }
                }
            }
        }
        return result;
    }
}
