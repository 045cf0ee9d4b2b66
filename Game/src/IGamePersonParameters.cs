/// <summary>
/// Parameters side of a game person: taking damage.
/// </summary>
public interface IGamePersonParameters
{
	/// <summary>
	/// Applies the damage and returns the amount actually taken.
	/// </summary>
	float TakeDamage(DamageInfo damageInfo);
}
