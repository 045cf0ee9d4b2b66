/*
 * Plays positional sounds for a character in response to its animation events. Start subscribes
 * Step, Attack, Idle and Death to the GamePersonAnimation events and records each configured,
 * non-empty sound name in allSounds. Death uses that list to stop the other sounds once the death
 * sound starts. The animation and owner components are looked up lazily and then cached.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Sfx эффекты персонажа.
/// </summary>
public class GamePersonSoundEffect : CachedMonoBehaviour
{
	#region static properties
	[UnityEngine.SerializeField]
	protected string stepName;
	public string StepName { get { return this.stepName; } }	/// Имя звука шагов.

	[UnityEngine.SerializeField]
	protected string attackName;
	public string AttackName { get { return this.attackName; } }	/// Имя звука атаки.

	[UnityEngine.SerializeField]
	protected string idleName;
	public string IdleName { get { return this.idleName; } }	/// Имя звука бездейчтвия.

	[UnityEngine.SerializeField]
	protected string deathName;
	public string DeathName { get { return this.deathName; } }	/// Имя звука смерти.
	#endregion

	protected GamePersonAnimation gamePersonAnimation;
	protected GamePersonAnimation GamePersonAnimation
	{
		get 
		{
			return this.gamePersonAnimation ?? (this.gamePersonAnimation = this.GetComponent<GamePersonAnimation>());
		}
	}

	protected GamePerson owner;
	protected GamePerson Owner
	{
		get
		{
			return this.owner ?? (this.owner = this.GetComponent<GamePerson>());
		}
	}

	/// <summary>
	/// Registry of the names that StopAnotherSounds can stop; subclasses extend or edit it through
	/// AddSound and RemoveSound.
	/// </summary>
	protected List<string> allSounds = new List<string>();	/// Все возможные звуки персонажа.

	#region methods
	#region virtual methods
	/// Подписки на события.
	protected virtual void Start()
	{
		this.GamePersonAnimation.OnStepSound += this.Step;
		this.GamePersonAnimation.OnAttackSound += this.Attack;
		this.GamePersonAnimation.OnIdleSound += this.Idle;
		this.GamePersonAnimation.OnDeadSound += this.Death;

		this.AddSound(this.stepName);
		this.AddSound(this.attackName);
		this.AddSound(this.idleName);
		this.AddSound(this.deathName);
	}

	protected virtual void AddSound(string sound)
	{
		// Empty or missing names are skipped, so unconfigured sounds never enter the stop list.
		if(!sound.IsNullOrEmpty()) this.allSounds.Add(sound);
	}

	protected virtual bool RemoveSound(string sound)
	{
		// List.Remove drops only the first matching entry and returns false if the name is absent.
		return this.allSounds.Remove(sound);
	}

	/// Звук шагов.
	protected virtual void Step()
	{		
		if(string.IsNullOrEmpty(this.StepName))
		{
			return;
		}

		AudioManager.Play(this.stepName, this.Position);
	}

	/// Звук атаки.
	protected virtual void Attack()
	{
		AudioManager.Play(this.attackName, this.Position);
	}

	/// Звук бездействия.
	protected virtual void Idle()
	{
		if(this.GamePersonAnimation.CurrentState != State.Idle || string.IsNullOrEmpty(this.IdleName))
		{
			return;
		}

		AudioManager.Play(this.idleName, this.Position);
	}

	/// Звук смерти.
	protected virtual void Death()
	{
		AudioManager.Play(this.deathName, this.Position);
		// The death sound is excluded by name, so the stop pass leaves it playing.
		this.StopAnotherSounds(this.deathName);
	}

	protected virtual void StopSound(string sound)
	{
		if(AudioManager.IsPlaying(sound))
		{
			AudioManager.Stop(sound);
		}
	}

	protected virtual void StopAnotherSounds(string targetSound)
	{
		foreach(string sound in this.allSounds)
		{
			// Uses ordinal, case-sensitive comparison, so registered names must match exactly.
			if(!sound.Equals(targetSound))
			{
				this.StopSound(sound);
			}
		}
	}
	#endregion
	#endregion
}
