using System;

/// <summary>
/// An ability of a hero or ally, kept in an AbilitiesContainer. While active it adds to the
/// parameters: each Get* takes the base value and returns the bonus to add.
/// </summary>
public interface IAbility
{
	string Id { get; }

	bool IsActive { get; }

	bool IsImmortal { get; }

	bool IsInvisible { get; }

	/// <summary>
	/// Raised when the ability is destroyed, so its container drops it.
	/// </summary>
	event Action<IAbility> OnDestroyInstance;

	void Attack(Damage attackInfo);

	void Hit(DamageInfo hitInfo);

	void Stop();

	void Destroy();

	float GetParameterProgress(ParameterEnum targetParameter);

	float GetStrength(float baseStrength);

	float GetAgility(float baseAgility);

	float GetIntelligence(float baseIntelligence);

	float GetHealthRegeneration(float baseHealthRegeneration);

	int GetMaxHealth(int baseMaxHealth);

	float GetManaRegeneration(float baseManaRegeneration);

	int GetMaxMana(int baseMaxMana);

	float GetDamage(float baseDamage);

	float GetPhysicsResist(float basePhysicsResist);

	float GetMagicResist(float baseMagicResist);

	int GetArmor(int baseArmor);

	int GetAttackRange(int baseAttackRange);

	float GetVisualRange(float baseVisualRange);

	float GetAttackSpeed(float baseAttackSpeed);

	float GetMoveSpeed(float baseMoveSpeed);

	float GetDodgeChance(float baseDodgeChance);

	float GetCriticalChance(float baseCriticalChance);

	float GetCriticalDamageChance(float baseCriticalDamageChance);
}
