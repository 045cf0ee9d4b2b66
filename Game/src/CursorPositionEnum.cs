/// <summary>
/// Predefined positions for the cursor.
/// </summary>
public enum CursorPositionEnum
{
    /// <summary>
    /// Left, upward position.
    /// </summary>
    LeftUp,

    /// <summary>
    /// Left, middle vertical position.
    /// </summary>
    LeftMiddle,

    /// <summary>
    /// Left, downward position.
    /// </summary>
    LeftDown,

    /// <summary>
    /// Right, upward position.
    /// </summary>
    RightUp,

    /// <summary>
    /// Right, middle vertical position.
    /// </summary>
    RightMiddle,

    /// <summary>
    /// Right, downward position.
    /// </summary>
    RightDown,

    /// <summary>
    /// Top, left horizontal position.
    /// </summary>
    TopLeft,

    /// <summary>
    /// Top, middle horizontal position.
    /// </summary>
    TopMiddle,

    /// <summary>
    /// Top, right horizontal position.
    /// </summary>
    TopRight,

    /// <summary>
    /// Bottom, left horizontal position.
    /// </summary>
    BottomLeft,

    /// <summary>
    /// Bottom, middle horizontal position.
    /// </summary>
    BottomMiddle,

    /// <summary>
    /// Bottom, right horizontal position.
    /// </summary>
    BottomRight,
    }
