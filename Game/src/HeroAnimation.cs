/*
 * Hero animation: adds a Win state with its trigger, events and a fixed 5-second duration, and
 * drives locomotion from the hero's navigation agent. Each frame in a Locomotion-tagged state it
 * sets playback speed from the hero's move multiplier. It also eases the "speed" blend toward
 * current over maximum agent speed. Walk versus Idle comes from the agent speed, and attacks
 * switch to the hero's attack speed once the attack state is entered.
 */
using System.Collections;
using System;
using UnityEngine;

public class HeroAnimation : GamePersonAnimation {

	protected Hero owner;
	protected int winState = Animator.StringToHash("Base Layer.Win");

	public event Action OnWinStarted;
	public event Action OnWinSound;
	public event Action OnWinEnded;
	private void AnimWinBegin() {
		if (OnWinStarted != null) {
			OnWinStarted();
		}
	}

	private void AnimWinSound() {
		if (OnWinSound != null) {
			OnWinSound();
		}
	}
	
	private void AnimIdleEnd() {
		if (OnWinEnded != null) {
			OnWinEnded();
		}
	}

	public override float AnimationDuration(State animationState) {
		
		if (animationState.Equals(State.Win)) {
			
			return 5.0f;
		}
		
		return base.AnimationDuration(animationState);		
	}

	#region Struct
	
	public virtual Hero Owner {
		get {
			// The Hero component is fetched on first use and then cached.
			return this.owner ?? (this.owner = this.gameObject.GetComponent<Hero>());
		}
	}

	#endregion
	
	/// <summary>
	/// Win is checked before locomotion, and a state matching none of the hashes still reports
	/// Dead.
	/// </summary>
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

			} else if (currentBaseState.nameHash == winState) {
				
				return State.Win;
			}	else if (currentBaseState.nameHash == locomotionState) {	
						
						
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

            // Same scheme as for enemies: the move multiplier applies above a speed of 0.1, and
            // the blend eases toward the speed ratio, falling back to 0 when the maximum speed is
            // 0.
            Animator.speed = ((Owner.Agent.CurrentSpeed > 0.1f) ? this.Owner.AnimatorMoveSpeed : 1f);
			
			float currentSpeed = Mathf.Lerp(this.Animator.GetFloat("speed"), (this.Owner.Agent.Speed > 0.0f ? this.Owner.Agent.CurrentSpeed / this.Owner.Agent.Speed : 0.0f), CHANGE_ANIMATOR_SPEED_FIELD_FACTOR);

			this.Animator.SetFloat("speed", currentSpeed);

		}
    }

    public override void IdleEnd() {
		
		// No idle-variant counting happens while the agent moves faster than 0.1.
		if (Owner.Agent.CurrentSpeed > 0.1f) {	//NavMesh 'walkSpeed'
			
			return;
		}
        
        base.IdleEnd();
    }
    
    /// <summary>
    /// Also clears the ability parameters and any pending win trigger, so a reset or death doesn't
    /// leave a win transition queued.
    /// </summary>
    protected override void ResetParameters() {
		this.Animator.SetBool("isActivatedAbility", false);
		this.Animator.SetInteger("abilityNumber", 0);

		base.ResetParameters();

		this.Animator.ResetTrigger("win");
    }
    
    protected override IEnumerator ActivateAttackCoroutine() {
		
		// An attack returns the idle selection to the default variant. Only the field changes
		// here, not the animator's "idle" float.
		idleNumber = 0.0f;
		Animator.SetBool("isAttack", true);
		
		while (!this.currentBaseState.IsTag("AttackAnimation")) {
			
			yield return null;
		}
		
		Animator.speed = Owner.AnimatorAttackSpeed;
		Animator.SetBool("isAttack", false);
	}

	public virtual void Win() {
       
        Animator.SetTrigger("win");
		// Default playback speed is restored so the win animation doesn't run at a leftover move
		// or attack multiplier.
		Animator.speed = DEFAULT_ANIMATOR_SPEED;
	}
}
