using Apex.Common;

/// <summary>
/// Character types.
/// </summary>
[EntityAttributesEnum]
[System.Flags]
public enum GamePersonTypes
{
    /// <summary>
    /// Hero type.
    /// </summary>
    Hero = 1,

    /// <summary>
    /// Enemy.
    /// </summary>
    Enemy = 2,

    /// <summary>
    /// Altar item has form like a hero.
    /// </summary>
    AltarHero = 3
}
