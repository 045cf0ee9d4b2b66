/// <summary>
/// Character class.
/// </summary>
[System.Flags]
public enum CharacterClassEnum
{
    /// <summary>
    /// Mage class.
    /// </summary>
    Mage = 1 << 0,

    /// <summary>
    /// Range class.
    /// </summary>
    Range = 1 << 1,

    /// <summary>
    /// Rogue class.
    /// </summary>
    Rogue = 1 << 2,

    /// <summary>
    /// Warrior class.
    /// </summary>
    Warrior = 1 << 3
}
