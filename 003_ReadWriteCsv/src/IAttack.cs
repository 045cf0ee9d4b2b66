using System.Collections.Generic;

/// <summary>
/// Attacking part of a game person.
/// </summary>
public interface IAttack
{
	bool SetAttackTarget(GamePerson target);

	GamePerson GetAttackTarget(List<GamePerson> targets);
}
