/// <summary>
/// Attack type.
/// </summary>
public enum AttackTypeEnum
{
    /// <summary>
    /// Default is 0, so an unset attack type reads as Default.
    /// </summary>
    Default,
    First,
    Second,
    Third,
}
