/// <summary>
/// Type of the couter value.
/// </summary>
public enum CouterValueType
{
    /// <summary>
    /// Gold is 0, so an unset counter type means Gold.
    /// </summary>
    Gold,
    Rune,
}
