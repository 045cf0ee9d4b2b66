/// <summary>
/// Damage callback delegate.
/// </summary>
/// <param name="damageInfo">Damage information.</param>
/// <param name="actualDamageAmount">Actual damage amount.</param>
public delegate void DamageCallback(DamageInfo damageInfo, float actualDamageAmount);
