/// <summary>
/// Predefined positions for the cursor along horizontal line.
/// </summary>
public enum CursorLinePositionEnum
{
    /// <summary>
    /// Left position.
    /// </summary>
    Left,

    /// <summary>
    /// Middle position.
    /// </summary>
    Middle,

    /// <summary>
    /// Right position.
    /// </summary>
    Right,
}
