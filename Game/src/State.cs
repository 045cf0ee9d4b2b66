/// <summary>
/// Animation state of a game person, as its GamePersonAnimation reports it.
/// </summary>
public enum State
{
	Idle,
	Walk,

	/// <summary>
	/// The same state as Walk.
	/// </summary>
	Move = Walk,

	Attack,
	Ability,
	Stun,
	Dead,
	Win,
}
