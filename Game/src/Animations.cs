/// <summary>
/// Mobs animations.
/// </summary>
public enum Animations
{
    /// <summary>
    /// Values are implicit from Attack = 0, so reordering changes every number.
    /// </summary>
    Attack,
    Death,
    Idle,
    Run,
    Damage,
}
