/*
 * Base for achievements with a numeric goal: subclasses feed values into ValueChanged, and this
 * class sends the confirmation request and, once confirmed, sets the player's flag and raises the
 * reached event.
 */
using UnityEngine;

public abstract class AchievementTargetValue : AchievementBase
{
	[SerializeField]
	protected int targetValue;

	protected int currentValue;

	public int TargetValue => targetValue;

	public virtual int CurrentValue => currentValue;

	protected abstract void ValueChanged(int value);

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void RequestToComfirmeAchievement()
	{
		SingletonMonoBehaviour<AchievementsManager>.Instance.RequestToConfirmeAchievement(id, AchievementComfirmed, AchievementRejected, this);
	}

	protected virtual void AchievementComfirmed()
	{
		// The flag set here makes every later ValueChanged check fail, so no new requests follow.
		SingletonMonoBehaviour<PlayersManager>.Instance.SetAchievementFlag(id, value: true);
		AchievementReached(this);
	}

	protected virtual void AchievementRejected()
	{
	}

	public virtual void SetTargetValue(int value)
	{
		targetValue = value;
	}
}
