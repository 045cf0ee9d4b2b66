/// <summary>
/// Game modes for serialization in achievement.
/// </summary>
public enum GameModeEnum
{
    /// <summary>
    /// Any.
    /// </summary>
    Any = 0,

    /// <summary>
    /// Adventure.
    /// </summary>
    Adventure,

    /// <summary>
    /// Multiplayer.
    /// </summary>
    Multiplayer,

    /// <summary>
    /// Cooperative.
    /// </summary>
    Cooperative,
}
