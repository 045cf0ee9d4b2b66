/// <summary>
/// Armor type.
/// </summary>
public enum ArmorType
{
    /// <summary>
    /// None is 0, so an unset armor field reads as None.
    /// </summary>
    None,
    SuperHard,
    Hard,
    Middle,
    Light,
}
