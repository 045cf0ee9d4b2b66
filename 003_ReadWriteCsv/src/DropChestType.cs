/// <summary>
/// Drop type chest.
/// </summary>
[System.Flags]
public enum DropChestType
{
    /// <summary>
    /// Silver chest.
    /// </summary>
    Silver = 1 << 0,

    /// <summary>
    /// Golden chest.
    /// </summary>
    Gold = 1 << 1,
}
