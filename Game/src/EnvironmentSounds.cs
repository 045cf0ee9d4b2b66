/// <summary>
/// For next all clients.
/// </summary>
public enum EnvironmentSounds
{
    /// <summary>
    /// Levitation Stone.
    /// </summary>
    LevitationStone,

    /// <summary>
    /// Portal in start game.
    /// </summary>
    Portal,

    /// <summary>
    /// Fire in torch.
    /// </summary>
    FireTorch,

    /// <summary>
    /// Environment sound. 
    /// </summary>
    Crickets,
}
