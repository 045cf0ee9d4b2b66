/// <summary>
/// Game states.
/// </summary>
public enum GameStateEnum
{
    /// <summary>
    /// Game start.
    /// </summary>
    Launch,

    /// <summary>
    /// Menu.
    /// </summary>
    Menu,

    /// <summary>
    /// Game.
    /// </summary>
    Game,

    /// <summary>
    /// Game paused state.
    /// </summary>
    Pause,
}
