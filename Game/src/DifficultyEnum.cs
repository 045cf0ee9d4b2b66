/// <summary>
/// Difficulty level in the game.
/// </summary>
public enum DifficultyEnum
{
    /// <summary>
    /// Normal. NOTE: Old style (like as unlim).
    /// </summary>
    Normal = 1,

    /// <summary>
    /// Hard.
    /// </summary>
    Hard,

    /// <summary>
    /// Impossible. NOTE: New style (at v0.15 and later) - Normal.
    /// </summary>
    Impossible,
}
