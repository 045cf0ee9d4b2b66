/*
 * Extends character sounds for heroes with a level-up sound and three ability sounds, and splits
 * the idle sound into two numbered variants. Start adds hero and ability subscriptions after the
 * base ones and registers the extra names. It also swaps the plain idle name in allSounds for its
 * variants, so the death stop pass reaches them. Attacks, abilities and death silence any idle
 * variant before playing.
 */
using System;
using UnityEngine;

/// <summary>
/// Sfx героя.
/// </summary>
public class HeroSoundEffect : GamePersonSoundEffect
{
	#region static properties
	[SerializeField]
	protected string levelUpName; 
	public string LevelUpName { get { return this.levelUpName; } }	/// Имя звука улучения.

	[SerializeField]
	protected string firstAbilityName; 
	public string FirstAbilityName { get { return this.firstAbilityName; } }	/// Имя звука 1й способности.

	[SerializeField]
	protected string secondAbilityName; 
	public string SecondAbilityName { get { return this.secondAbilityName; } }	/// Имя звука 2й способности.

	[SerializeField]
	protected string thirdAbilityName;
	public string ThirdAbilityName { get { return this.thirdAbilityName; } }	/// Имя звука 3й способности.
	#endregion

	#region methods
	#region virtual methods
	/// Подписки на события.
	protected override void Start ()
	{
		base.Start();

		(this.Owner as Hero).OnLevelChanged += this.LevelUP;

		this.GamePersonAnimation.OnCustomOneCallSound += this.FirstAbility;
		this.GamePersonAnimation.OnCustomTwoCallSound += this.SecondAbility;
		this.GamePersonAnimation.OnCustomThreeCallSound += this.ThirdAbility;

		// Break events cut off the ability or attack sounds when the animation is interrupted.
		this.GamePersonAnimation.OnAbilityBreak += this.StopAbility;
		this.GamePersonAnimation.OnAttackBreak += this.StopAttack;

		this.AddSound(this.levelUpName);

		this.AddSound(this.firstAbilityName);
		this.AddSound(this.secondAbilityName);
		this.AddSound(this.thirdAbilityName);

		// base.Start registered the plain idle name; swapping it for the numbered variants makes
		// allSounds match what Idle plays. For example, idleName "Roar" becomes "Roar1" and
		// "Roar2".
		this.RemoveSound(this.idleName);

		this.AddSound(this.idleName + 1);
		this.AddSound(this.idleName + 2);
	}

	protected override void Step()
	{
		// Step events are dropped while the navigation agent is nearly stopped, below a speed of
		// 0.01, so a hero animating in place makes no footsteps.
		if((this.Owner as Hero).Agent.CurrentSpeed < 0.01f)
		{
			return;
		}

		base.Step();
	}

	protected override void Attack()
	{
		this.StopIdleSound();

		base.Attack();
	}

	protected override void Death()
	{
		StopIdleSound();

		base.Death();
	}

	protected override void Idle()
	{
		if(!this.GamePersonAnimation.CurrentState.Equals(State.Idle) || string.IsNullOrEmpty(this.IdleName))
		{
			return;
		}

		// IdleNumber 0 selects variant 1; any other value selects variant 2.
		if(this.GamePersonAnimation.IdleNumber == 0f)
		{
			AudioManager.Play(this.idleName + 1, this.Position);
		}
		else
		{
			AudioManager.Play(this.idleName + 2, this.Position);
		}
	}

	/// Звук улучения.
	protected virtual void LevelUP(GamePerson sender, int level)
	{
		AudioManager.Play(this.levelUpName, this.Position);
	}
	
	/// Звук 1й способности.
	protected virtual void FirstAbility()
	{
		this.StopIdleSound();

		AudioManager.Play(this.firstAbilityName, this.Position);
	}
	
	/// Звук 2й способности.
	protected virtual void SecondAbility()
	{
		this.StopIdleSound();

		AudioManager.Play(this.secondAbilityName, this.Position);
	}
	
	/// Звук 3й способности.
	protected virtual void ThirdAbility()
	{
		this.StopIdleSound();

		AudioManager.Play(this.thirdAbilityName, this.Position);
	}

	/// Остановка звуков способностей героя.
	protected virtual void StopAbility()
	{
		this.StopSound(this.FirstAbilityName);
		this.StopSound(this.SecondAbilityName);
		this.StopSound(this.ThirdAbilityName);
	}

	/// Остановка звуков атаки героя.
	protected virtual void StopAttack()
	{
		this.StopSound(this.AttackName);
	}

	protected virtual void StopIdleSound()
	{
		// With no idle name configured, Idle never plays a variant, so there is nothing to stop.
		if(!string.IsNullOrEmpty(idleName))
		{
			if(AudioManager.IsPlaying(this.idleName + 1))
			{
				AudioManager.Stop(this.idleName + 1);
			}
			if(AudioManager.IsPlaying(this.idleName + 2))
			{
				AudioManager.Stop(this.idleName + 2);
			}
		}
	}

	protected override void StopAnotherSounds(string targetSound)
	{
		base.StopAnotherSounds(targetSound);
		StopIdleSound();
	}
	#endregion
	#endregion
}
