/// <summary>
/// Mobs types.
/// </summary>
public enum EnemyType
{
    /// <summary>
    /// None = -1 makes BisonRider 0, so unset fields read BisonRider, not None.
    /// </summary>
    None = -1,
    BisonRider,
    Dragon,
    FlyArmor,
    Gargoyle,
    Ork,
    Skeleton,
    Troll,
    Yeti,
}
