/*
 * Boss sounds: a super-attack sound tied to the first custom sound callback, and two numbered idle
 * variants chosen by the animation's idle number. Steps are muted while the boss's agent is nearly
 * still. Attack, death and the super attack all silence the idle variants first.
 */
using System;
using UnityEngine;

public class BossSoundEffect : GamePersonSoundEffect {

	[SerializeField]
	protected string superAttackName;
	
	#region Struct
	
	public string SuperAttackName {
		get {
			return this.superAttackName;
		}
	}

	#endregion
	

	#region implemented abstract members of StateSoundEffect

	protected override void Start () {

		base.Start ();

		GamePersonAnimation.OnCustomOneCallSound += SuperAttack;
	}

	protected override void Step () {
		
		// Owner must be an EnemyBoss; for any other type the as-cast is null and this line throws.
		if ((Owner as EnemyBoss).Agent.CurrentSpeed < 0.01f) {
			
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
		
		if ((!GamePersonAnimation.CurrentState.Equals(State.Idle)) || (string.IsNullOrEmpty(IdleName))) {
			return;
		}
		
		if (GamePersonAnimation.IdleNumber == 0.0f) {
			AudioManager.Play(idleName + "1", Position);
			
		} else {			
			AudioManager.Play(idleName + "2", Position);
		}
	}	

	protected virtual void SuperAttack() {
		
		StopIdleSound ();
		AudioManager.Play(superAttackName, Position);
	}

	protected virtual void StopIdleSound() {
		
		if (!string.IsNullOrEmpty(idleName)) {
	
			// Stops both variants without first checking whether they are playing.
			AudioManager.Stop(idleName + "1");
			AudioManager.Stop(idleName + "2");
		}		
	}

	#endregion

}
