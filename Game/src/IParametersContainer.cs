/// <summary>
/// A person's parameters. Containers are chained: each one adds its bonuses to the values of its
/// child container (effects, boosts, abilities, troubles, inventory, character class).
/// </summary>
public interface IParametersContainer
{
	float Strength { get; }

	float Agility { get; }

	float Intelligence { get; }

	int Health { get; set; }

	float HealthRegeneration { get; }

	int MaxHealth { get; }

	int Mana { get; set; }

	float ManaRegeneration { get; }

	int MaxMana { get; }

	float Damage { get; }

	DamageTypeEnum DamageType { get; }

	float PhysicsResist { get; }

	float MagicResist { get; }

	float MoveSpeed { get; }

	float AttackSpeed { get; }

	float DodgeChance { get; }

	float CriticalChance { get; }

	float CriticalDamageChance { get; }

	int AttackRange { get; }

	float VisualRange { get; }

	bool IsImmortal { get; }

	bool IsStun { get; }

	bool IsInvisible { get; }
}
