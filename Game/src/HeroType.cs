/// <summary>
/// Hero type. NOTE: Enum indexes must be in sync with HeroMode because HM inherits this.
/// </summary>
public enum HeroType
{
    /// <summary>
    /// None = -1 gives Fox 0 and Spider 7, so unset fields read Fox.
    /// </summary>
    None = -1,
    Fox,
    Hawk,
    Lion,
    Salamander,
    Bear,
    Snake,
    Crow,
    Spider,
}
