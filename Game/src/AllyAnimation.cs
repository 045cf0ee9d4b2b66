/*
 * Drives an ally's Animator from its navigation agent and owner settings. Update reads the base
 * layer state each frame and, by state tag, sets playback speed and a smoothed "speed" float. The
 * trigger methods start attack, ability, stun, death and restart transitions. CurrentState maps
 * the current state hash back to a game State, and Owner lazily caches the Ally component that all
 * of these rely on.
 */
using System.Collections;
using UnityDebugging;

public class AllyAnimation : GamePersonAnimation
{
	protected Ally owner;


	public Ally Owner
	{
		get
		{
			// Fetched once from the same GameObject and cached, so later reads reuse it.
			return owner ?? (owner = gameObject.GetComponent<Ally>());
		}
	}

	public override State CurrentState
	{
		get
		{
			if (currentBaseState.nameHash == idleAttackState || currentBaseState.nameHash == attackState)
			{
				return State.Attack;
			}
			if (currentBaseState.nameHash == idleAbilityState	||
				currentBaseState.nameHash == abilityState1	||
				currentBaseState.nameHash == abilityState2	||
				currentBaseState.nameHash == abilityState3)
			{
				return State.Ability;
			}
			if (currentBaseState.nameHash == deadState)
			{
				return State.Dead;
			}
			if (currentBaseState.nameHash == stunState)
			{
				return State.Stun;
			}
			if (currentBaseState.nameHash == locomotionState)
			{
				// Locomotion covers both moving and standing, so the agent's speed against
				// SPEED_WALK_OR_IDLE_FILTER decides between Move and Idle.
				return Owner.Agent.CurrentSpeed > SPEED_WALK_OR_IDLE_FILTER ? State.Move : State.Idle;
			}
			// Any state hash not matched above reports Dead.
			return State.Dead;
		}
	}

	protected override void Update()
	{
		// While paused, currentBaseState is not refreshed, so ActivateAbilityCoroutine also keeps
		// waiting.
		if (isPause)
		{
			return;
		}

		currentBaseState = Animator.GetCurrentAnimatorStateInfo(0); // set our currentState variable to the current state of the Base Layer (0) of animation

		if (currentBaseState.IsTag("Locomotion"))
		{
			// The owner's move speed applies only while the agent moves faster than 0.1; near
			// standstill the clip plays at normal rate.
			Animator.speed = Owner.Agent.CurrentSpeed > 0.1f ? Owner.AnimatorMoveSpeed : 1f;

			// Ratio of current to top agent speed, e.g. 2 of 4 gives 0.5; a zero top speed gives 0
			// instead of dividing by zero.
			float directionalSpeed = Owner.Agent.Speed > 0 ? Owner.Agent.CurrentSpeed / Owner.Agent.Speed : 0f;
			// Eases the parameter toward the target by CHANGE_ANIMATOR_SPEED_FIELD_FACTOR each
			// frame rather than jumping to it.
			float newDirectionalSpeed = UnityEngine.Mathf.Lerp(Animator.GetFloat("speed"), directionalSpeed,
				CHANGE_ANIMATOR_SPEED_FIELD_FACTOR);
			Animator.SetFloat("speed", newDirectionalSpeed);
			return;
		}
		if (currentBaseState.IsTag("AttackAnimation"))
		{
			Animator.speed = Owner.AnimatorAttackSpeed;
			return;
		}
		if (currentBaseState.IsTag("Death"))
		{
			Animator.speed = 1f;
			return;
		}
	}

	public override void IdleEnd()
	{
		// A moving ally does not end its idle.
		if (Owner.Agent.CurrentSpeed > 0.1f)
		{
			return;
		}
		base.IdleEnd();
	}

	public override void TurnOnStun()
	{
		// Cleared before the trigger so the stun state is not left at once; TurnOffStun sets it
		// again to release.
		Animator.SetBool("isStunExit", false);
		Animator.SetTrigger("isStun");
		Animator.speed = 1f;
	}

	public override void TurnOffStun()
	{
		Animator.SetBool("isStunExit", true);
	}

	protected override void ResetParameters()
	{
		Animator.SetBool("isActivatedAbility", false);
		Animator.SetInteger("abilityNumber", 0);
        Animator.SetBool("isStunExit", true);

		base.ResetParameters();
	}

	protected override void ResetToDefaultState()
	{
		Animator.SetTrigger("isRestart");

		ResetParameters();

		Animator.speed = 1f;
	}

	protected override IEnumerator ResetToDefaultStateCoroutine()
    {
        yield return null;
    }

	protected override void ActivateAttack()
	{
		// Starting an attack resets the idle variant to 0.
		idleNumber = 0;
		Animator.SetTrigger("isAttack");
	}

	protected override void ActivateAbility(int number)
	{
        Animator.SetInteger("abilityNumber", number);
		Animator.SetTrigger("isActivatedAbility");

		StartCoroutine("ActivateAbilityCoroutine", number);
	}

	/// <summary>
	/// Waits until Update reports an AbilityAnimation-tagged state, then zeroes abilityNumber so
	/// the ability transition is not chosen again.
	/// </summary>
	protected override IEnumerator ActivateAbilityCoroutine(int number)
	{
		while (!currentBaseState.IsTag("AbilityAnimation"))
		{
			yield return null;
		}
		Animator.speed = 1f;
		Animator.SetInteger("abilityNumber", 0);
	}

	protected override void ActivateDeath()
	{
		Animator.SetTrigger("isDie");
	}

	protected override IEnumerator ActivateDeathCoroutine()
	{
		yield return null;
	}
}
