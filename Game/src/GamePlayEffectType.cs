/// <summary>
/// Game player effect type.
/// </summary>
public enum GamePlayEffectType
{
    /// <summary>
    /// Level up.
    /// </summary>
    LevelUP,

    /// <summary>
    /// Money.
    /// </summary>
    Money,

    /// <summary>
    /// Tap.
    /// </summary>
    Tap,

    /// <summary>
    /// Hp potion.
    /// </summary>
    HpPotion,

    /// <summary>
    /// Burning enemy - using off abiility.
    /// </summary>
    BurningEnemy,

    /// <summary>
    /// Back stab effect for enemies.
    /// </summary>
    BackStabEnemy,

    /// <summary>
    /// Revival hero.
    /// </summary>
    RevivalHero,

    /// <summary>
    /// Direct mobs at bait.
    /// </summary>
    IgnoringMobs,

    /// <summary>
    /// Direct mobs to themselves.
    /// </summary>
    IgnotingHero,

    /// <summary>
    /// Creation mobs at bait.
    /// </summary>
    CreationMobs,

    /// <summary>
    /// Creation hero elemental.
    /// </summary>
    CreationHero,

    /// <summary>
    /// Rage mobs. up mobs's damage in attack area.
    /// </summary>
    RageMobs,

    /// <summary>
    /// Rage hero. up hero's damage in attack area.
    /// </summary>
    RageHero,

    /// <summary>
    /// Mobs stun immobilized.
    /// </summary>
    Stun,
}
