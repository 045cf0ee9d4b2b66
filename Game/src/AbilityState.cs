/// <summary>
/// Ability state.
/// </summary>
public enum AbilityState
{
    /// <summary>
    /// Ready is 0, so an unset ability state means Ready.
    /// </summary>
    Ready,
    Wait,
    Activating,
    Recharge,
}
