/*
 * Extends the character sound handler for heroes. Start hooks three ability sound events after the
 * base hooks. Idle picks one of two numbered clips from the animation's IdleNumber, and every
 * attack, death or ability stops both idle clips before its own sound plays.
 */
using UnityEngine;

public class DemoHeroSoundEffect : DemoGamePersonSoundEffect
{
	#region public fields

	public string levelUpName;

	public string firstAbilityName;
	public string secondAbilityName;
	public string thirdAbilityName;
	#endregion

	#region Mono behaviour
	protected override void Start()
	{
		base.Start();
		GamePersonAnimation.OnCustomOneCallSound += FirstAbility;
		GamePersonAnimation.OnCustomTwoCallSound += SecondAbility;
		GamePersonAnimation.OnCustomThreeCallSound += ThirdAbility;
	}
	#endregion

	#region Sounds

	protected override void Idle()
	{
		if(GamePersonAnimation.CurrentState != State.Idle || string.IsNullOrEmpty(idleName))
		{
			return;
		}

		// Clip names are built by suffix: IdleNumber 0 plays idleName plus "1", and any other
		// value plays idleName plus "2".
		if(GamePersonAnimation.IdleNumber == 0)
			AudioManager.Play(idleName + "1", Position);
		else
			AudioManager.Play(idleName + "2", Position);
	}

	protected override void Attack()
	{
		StopIdleSound();
		base.Attack();
	}

	protected override void Death()
	{
		StopIdleSound();
		base.Death();
	}

	protected virtual void LevelUP(GamePerson sender, int level)
	{
		AudioManager.Play(levelUpName, Position);
	}

	protected virtual void FirstAbility()
	{
		StopIdleSound();
		AudioManager.Play(firstAbilityName, Position);
	}

	protected virtual void SecondAbility()
	{
		StopIdleSound();
		AudioManager.Play(secondAbilityName, Position);
	}

	protected virtual void ThirdAbility()
	{
		StopIdleSound();
		AudioManager.Play(thirdAbilityName, Position);
	}

	protected virtual void StopIdleSound()
	{
		// Both variants are stopped because either could be playing. With no idle name there is
		// nothing to stop.
		if(!string.IsNullOrEmpty(idleName))
		{
			AudioManager.Stop(idleName + "1");
			AudioManager.Stop(idleName + "2");
		}
	}
	#endregion
}
