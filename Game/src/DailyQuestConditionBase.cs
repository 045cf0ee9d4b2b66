using System;
using UnityEngine;

/// <summary>
/// Base class for daily quest conditions
/// </summary>
public abstract class DailyQuestConditionBase : MonoBehaviour
{
    /// <summary>
    /// Description for condition
    /// </summary>
    [SerializeField]
    protected string description;
    /// <summary>
    /// Condition that will be checked, if this was completed
    /// </summary>
    [SerializeField]
    protected DailyQuestConditionBase nextCondition;

    /// <summary>
    /// How many steps in condition to get reward
    /// </summary>
    public int Count
    {
        get
        {
            // A chain of three steps gives 3. The chain must end in null, because a loop would
            // recurse without end.
            return 1 + (this.nextCondition == null ? 0 : this.nextCondition.Count);
        }
    }

    /// <summary>
    /// Check if this condition done to receives an award
    /// </summary>
    public abstract bool IsDoneFor(string dailyQuestId);
    /// <summary>
    /// Current progress for condition
    /// </summary>
    public abstract float ProgressFor(string dailyQuestId);
    /// <summary>
    /// Get current progress count
    /// </summary>
    public abstract int CurrentProgressFor(string dailyQuestId);
    /// <summary>
    /// Get target progress count
    /// </summary>
    public abstract int TargetProgress
    {
        get;
    }

    /// <summary>
    /// Description for condition
    /// </summary>
    public string Description
    {
        get
        {
            return this.description;
        }
    }
}
