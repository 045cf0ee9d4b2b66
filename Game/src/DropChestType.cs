/// <summary>
/// Drop type chest.
/// </summary>
[System.Flags]
public enum DropChestType
{
    /// <summary>
    /// No chest type; an unknown chest id reads as this.
    /// </summary>
    Common = 0,

    /// <summary>
    /// Silver chest.
    /// </summary>
    Silver = 1 << 0,

    /// <summary>
    /// Golden chest.
    /// </summary>
    Gold = 1 << 1,
}
