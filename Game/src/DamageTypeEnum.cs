/// <summary>
/// Damage type enum.
/// </summary>
public enum DamageTypeEnum
{
    /// <summary>
    /// None is 0, so an unset damage type means None.
    /// </summary>
    None,
    Magic,
    Physics,
}
