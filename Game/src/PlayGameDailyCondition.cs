/*
 * Daily quest condition that counts played games whose mode, result and character class match the
 * configured ones. It is met when that count reaches count and any chained condition is met.
 * CurrentProgressFor and TargetProgress add the chain's values, so the displayed numbers cover the
 * whole chain.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Condition that get true only if were in game with some conditions
/// </summary>
public class PlayGameDailyCondition : DailyQuestConditionBase
{
    [SerializeField]
    private GameModeEnum gameMode;
    [SerializeField]
    private GameResultEnum gameResult;
    [SerializeField]
    private CharacterClassEnum characterClass;
    [SerializeField]
    private int count;

    public override bool IsDoneFor(string dailyQuestId)
    {
        return DoneGameCountFor(dailyQuestId) >= count && (this.nextCondition == null || this.nextCondition.IsDoneFor(dailyQuestId));
    }

    public override float ProgressFor(string dailyQuestId)
    {
        // Each step adds at most 1. A first step at 2 of 4 games followed by a finished second
        // step gives 0.5 + 1 = 1.5.
        return Mathf.Min(1f, (float)DoneGameCountFor(dailyQuestId) / (float)count) + ((this.nextCondition == null) ? 0f : this.nextCondition.ProgressFor(dailyQuestId));
    }

    public override int CurrentProgressFor(string dailyQuestId)
    {
        return DoneGameCountFor(dailyQuestId) + ((this.nextCondition == null) ? 0 : this.nextCondition.CurrentProgressFor(dailyQuestId));
    }

    public override int TargetProgress
    {
        get
        {
            return count + ((this.nextCondition == null) ? 0 : this.nextCondition.TargetProgress);
        }
    }

    /// <summary>
    /// Rescans all recorded games on every call. A game counts only when all three checks pass.
    /// </summary>
    private int DoneGameCountFor(string dailyQuestId)
    {
        int result = 0;
        GameSessionStatistics[] playedGames = DailyStatisticsManager.StatisticsPerDailyQuest(dailyQuestId).PlayedGames;
        foreach (GameSessionStatistics session in playedGames)
        {
            if (session.IsGameModeEquals(gameMode) && session.IsValidCharacterClass(characterClass) && session.IsGameResultEquals(gameResult))
            {
                result++;
            }
        }
        return result;
    }
}
