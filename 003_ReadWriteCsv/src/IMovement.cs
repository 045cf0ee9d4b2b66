using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moving part of a game person.
/// </summary>
public interface IMovement
{
	bool CanMove { get; }

	/// <summary>
	/// The person this one is chasing, or null.
	/// </summary>
	GamePerson AimOfPersecution { get; }

	bool IsValidAimOfPersecution { get; }

	bool SetAimOfPersecution(GamePerson target);

	Vector3 MoveTo(Vector3 position, float moveSpeed);

	GamePerson GetMovementTarget(List<GamePerson> targets);

	void StopMovement();
}
