/// <summary>
/// Animation control of a game person.
/// </summary>
public interface IAnimation
{
	State CurrentState { get; }

	/// <summary>
	/// Zero when no fixed duration is known for the state.
	/// </summary>
	float AnimationDuration(State animationState);

	float IdleNumber { get; }

	int AbilityNumber { get; }

	void IdleEnd();

	bool Attack(AttackTypeEnum type = AttackTypeEnum.Default);

	void Death();

	void Reset();

	void BreakAttack();

	void TurnOnStun();

	void TurnOffStun();

	void Pause();

	void Resume();

	void SetBool(string key, bool value);

	void SetFloat(string key, float value);

	void SetInt(string key, int value);
}
