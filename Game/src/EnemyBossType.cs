/// <summary>
/// Enemy Bosses.
/// </summary>
public enum EnemyBossType
{
    /// <summary>
    /// None = -1 makes Demon 0, so unset fields read Demon, not None.
    /// </summary>
    None = -1,
    Demon,
    Ent,
    Gigant,
    Mamont,
    Poseidon,
    Skat
}
