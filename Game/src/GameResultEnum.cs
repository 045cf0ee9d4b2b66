/// <summary>
/// Game results for serialization in achievement.
/// </summary>
public enum GameResultEnum
{
    /// <summary>
    /// Any.
    /// </summary>
    Any = 0,

    /// <summary>
    /// Win.
    /// </summary>
    Win,

    /// <summary>
    /// Lose.
    /// </summary>
    Lose,

    /// <summary>
    /// Leave.
    /// </summary>
    Leave,

    /// <summary>
    /// Win or Lose. Inaccessible state for serialization.
    /// </summary>
    WinOrLose,
}
