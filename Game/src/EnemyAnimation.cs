/*
 * Enemy animation. It refreshes the base-layer state every frame and, in locomotion, drives
 * playback speed and the smoothed "speed" blend from the enemy's navigation agent. Walk versus
 * Idle is judged from the agent's actual speed rather than the blend. Idle-variant counting pauses
 * while the enemy moves, and attacks switch to the enemy's attack animator speed once the attack
 * state is entered.
 */
using System.Collections;
using UnityEngine;

public class EnemyAnimation : GamePersonAnimation {

	protected Enemy owner;
	
	public virtual Enemy Owner {
		get {
			// The Enemy component is looked up once, on first use, and then cached.
			return this.owner ?? (this.owner = gameObject.GetComponent<Enemy>());
		}
	}

	
	public override State CurrentState {
		get {
			if ((currentBaseState.nameHash == idleAttackState) || 
			    (currentBaseState.nameHash == attackState)) {
				
				return State.Attack;
				
			} else if ((currentBaseState.nameHash == idleAbilityState) || 
			    	   (currentBaseState.nameHash == abilityState1) ||
				       (currentBaseState.nameHash == abilityState2) ||
				       (currentBaseState.nameHash == abilityState3)) {
				
				return State.Ability;
				
			} else if (currentBaseState.nameHash == deadState) {
				
				return State.Dead;
				
			} else if (currentBaseState.nameHash == stunState) {
				
				return State.Stun;
				
			} else if (currentBaseState.nameHash == locomotionState) {	
				
				return (Owner.Agent.CurrentSpeed > SPEED_WALK_OR_IDLE_FILTER ? State.Walk : State.Idle);
			}
			
			return State.Dead;
		}
	}

    protected override void Update() {

        if (isPause) {
            return;
        }

        currentBaseState = this.Animator.GetCurrentAnimatorStateInfo(0);

        if (currentBaseState.IsTag("Locomotion")) {
            
            // Above a speed of 0.1, playback uses the owner's move multiplier; otherwise it uses
            // 1. The blend target is current over maximum agent speed, with 0 when the maximum is
            // 0 to avoid dividing by zero. The blend moves a quarter of the way each frame: from 0
            // toward 0.5 it reads 0.125, then about 0.219.
            this.Animator.speed = ((Owner.Agent.CurrentSpeed > 0.1f) ? this.Owner.AnimatorMoveSpeed : 1f);
			
			float currentSpeed = Mathf.Lerp(this.Animator.GetFloat("speed"), (this.Owner.Agent.Speed > 0.0f ? (this.Owner.Agent.CurrentSpeed / this.Owner.Agent.Speed) : 0.0f), CHANGE_ANIMATOR_SPEED_FIELD_FACTOR);
   			
			this.Animator.SetFloat("speed", currentSpeed);
		} 
    }

    public override void IdleEnd() {
		
		if (Owner.Agent.CurrentSpeed > 0.1f) {	//NavMesh 'walkSpeed'
			
			return;
		}
        
        base.IdleEnd();
    }
    
    protected override void ResetParameters() {
        // Ability parameters are cleared only when the cached owner field holds an EnemyBoss.
        if (owner as EnemyBoss != null) {
			this.Animator.SetBool("isActivatedAbility", false);
			this.Animator.SetInteger("abilityNumber", 0);
		}
		
		base.ResetParameters();
    }
    
    protected override IEnumerator ActivateAttackCoroutine() {
		
		idleNumber = 0.0f;
		Animator.SetBool("isAttack", true);
		
		while (!this.currentBaseState.IsTag("AttackAnimation")) {
			
			yield return null;
		}

		// The attack speed is applied only once the attack state is current, and isAttack is
		// lowered then so it isn't left raised.
		Animator.speed = Owner.AnimatorAttackSpeed;
		Animator.SetBool("isAttack", false);
	}
}
