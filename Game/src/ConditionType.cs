/// <summary>
/// Available conditions.
/// </summary>
public enum ConditionType
{
    /// <summary>
    /// Stages.
    /// </summary>
    Stages,

    /// <summary>
    /// Episodes.
    /// </summary>
    Episodes,
}
