/*
 * Plays an allied character's sounds. On top of the base behaviour it adds a level-up sound, three
 * ability sounds and two numbered idle variants, driven by events from the owner and its animation
 * component. Start wires up the handlers and registers the sound keys. The ability, attack and
 * death handlers silence the idle variants first so the sounds don't overlap. Break events from
 * the animation stop ability or attack sounds partway through.
 */
using UnityEngine;
using System;

public class AllySoundEffect : GamePersonSoundEffect {
	
	[SerializeField]
	protected string levelUpName;

	[SerializeField]
	protected string firstAbilityName;
	[SerializeField]
	protected string secondAbilityName;
	[SerializeField]
	protected string thirdAbilityName;

	#region Struct

	public string LevelUpName {
		get {
			return this.levelUpName;
		}
	}

	public string FirstAbilityName {
		get {
			return this.firstAbilityName;
		}
	}

	public string SecondAbilityName {
		get {
			return this.secondAbilityName;
		}
	}

	public string ThirdAbilityName {
		get {
			return this.thirdAbilityName;
		}
	}

	#endregion

	#region implemented abstract members of StateSoundEffect
	
	protected override void Start () {
		
		// Base setup runs before the subscriptions below. Owner must be an Ally: for any other
		// type the as-cast gives null and the subscription throws.
		base.Start ();

		// Abilities
		(Owner as Ally).OnLevelChanged += LevelUP;

		GamePersonAnimation.OnCustomOneCallSound += FirstAbility;
		GamePersonAnimation.OnCustomTwoCallSound += SecondAbility;
		GamePersonAnimation.OnCustomThreeCallSound += ThirdAbility;

		GamePersonAnimation.OnAbilityBreak += StopAbility;
		GamePersonAnimation.OnAttackBreak += StopAttack;

		// Add sounds
		AddSound(levelUpName);
		
		AddSound(firstAbilityName);
		AddSound(secondAbilityName);
		AddSound(thirdAbilityName);

		// Remove sounds
		RemoveSound(idleName);

		// Sounds +
		AddSound(idleName + 1);
		// With the removal and addition above, the plain idle key is replaced by two numbered
		// keys. Concatenating the int gives N1 and N2 for idle name N, the same keys that Idle and
		// StopIdleSound use.
		AddSound(idleName + 2);
	}

	protected override void Step () {

		// Skips the step sound while the agent is practically standing (current speed below 0.01),
		// so step callbacks fired in place stay silent.
		if ((Owner as Ally).Agent.CurrentSpeed < 0.01f) {

			return;
		}
		
		base.Step();
	}	
	
	protected override void Attack () {
		
		// Stop idle
		StopIdleSound ();
		
		base.Attack ();
	}

	protected override void Death () {

		// Stop idle
		StopIdleSound ();

		base.Death ();
	}
	
	protected override void Idle() {
		
		// Plays only while the animation reports Idle and an idle name is set. IdleNumber 0
		// selects variant 1 and any other value selects variant 2, following the idle value that
		// the animation's IdleEnd switches.
		if ((!GamePersonAnimation.CurrentState.Equals(State.Idle)) || (string.IsNullOrEmpty(IdleName))) {
			return;
		}
		
		if (GamePersonAnimation.IdleNumber == 0.0f) {

			AudioManager.Play(idleName + 1, Position);
			
		} else {
			
			AudioManager.Play(idleName + 2, Position);
		}		
	}

	protected virtual void LevelUP(GamePerson sender, int level) {
		
		AudioManager.Play(levelUpName, Position);
	}

	protected virtual void FirstAbility() {
		
		StopIdleSound ();
		AudioManager.Play(firstAbilityName, Position);
	}
	
	protected virtual void SecondAbility() {
		
		StopIdleSound ();
		AudioManager.Play(secondAbilityName, Position);
	}
	
	protected virtual void ThirdAbility() {
		StopIdleSound ();
		AudioManager.Play(thirdAbilityName, Position);
	}

	/// <summary>
	/// Runs when an ability is broken off. It stops all three ability sounds because which one is
	/// playing isn't tracked.
	/// </summary>
	protected virtual void StopAbility() {

		StopSound(FirstAbilityName);
		StopSound(SecondAbilityName);
		StopSound(ThirdAbilityName);
	}

	protected virtual void StopAttack() {

		StopSound(AttackName);
	}

	protected virtual void StopIdleSound() {

		// Each numbered variant is stopped only if it is currently playing.
		if (!string.IsNullOrEmpty(idleName)) {
			
			if (AudioManager.IsPlaying(idleName + 1)) {
				AudioManager.Stop(idleName + 1);
			}
			
			if (AudioManager.IsPlaying(idleName + 2)) {
				AudioManager.Stop(idleName + 2);
			}
		}
	}

	protected override void StopAnotherSounds(string targetSound) {
		
		base.StopAnotherSounds(targetSound);
		
		StopIdleSound();
	}
	
	#endregion
}
