/// <summary>
/// Difficulty range dependence level.
/// </summary>
public enum DifficultyRangeEnum
{
    /// <summary>
    /// Select only.
    /// </summary>
    SelectedOnly = 1,

    /// <summary>
    /// Select and lesser.
    /// </summary>
    LessOrEqual,

    /// <summary>
    /// Any.
    /// </summary>
    Any = 3,
}
