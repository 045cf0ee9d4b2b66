/// <summary>
/// Control type.
/// </summary>
public enum ControlTypeEnum
{
    /// <summary>
    /// Client is 0 and therefore the default for unset fields.
    /// </summary>
    Client,
    Server,
}
