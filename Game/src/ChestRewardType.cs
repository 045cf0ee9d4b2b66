/// <summary>
/// Chest reward type for UI in dialog windows.
/// </summary>
public enum ChestRewardType
{
    /// <summary>
    /// Reward randomly concrete Rune.
    /// </summary>
    Rune = 0,

    /// <summary>
    /// Reward randomly Rune or Thing.
    /// </summary>
    Thing = 1,

    /// <summary>
    /// Reward randomly Rune, Thing or Gold.
    /// </summary>
    Gold = 4,

    /// <summary>
    /// Reward unknown.
    /// </summary>
    None = 3,
}
