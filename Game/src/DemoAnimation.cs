/*
 * Drives a demo character's Animator. Each unpaused frame, Update stores the base layer's state in
 * currentBaseState, blends the "speed" parameter toward currentSpeed divided by maxSpeed, and
 * turns keys into death, attacks, reset and stun. CurrentState and the attack coroutine both read
 * that stored state, so they depend on Update having run. IdleEnd switches the "idle" parameter
 * between two idle variants.
 */
using UnityEngine;

public class DemoAnimation : GamePersonAnimation
{
	#region public fields

	public float currentSpeed;
	public float maxSpeed = 10f;

	#endregion

	#region GamePersonAnimation's implementation

	/// <summary>
	/// Compares the hash stored by Update with the known state hashes. Locomotion splits into Walk
	/// or Idle by currentSpeed, and any hash that matches nothing yields Dead.
	/// </summary>
	public override State CurrentState
	{
		get
		{
			if (currentBaseState.nameHash == idleAttackState || currentBaseState.nameHash == attackState)
			{
				return State.Attack;
			}
			if (currentBaseState.nameHash == idleAbilityState || currentBaseState.nameHash == abilityState1 || 
				currentBaseState.nameHash == abilityState2 || currentBaseState.nameHash == abilityState3)
			{
				return State.Ability;
			}
			if (currentBaseState.nameHash == deadState)
			{
				return State.Dead;
			}
			if (currentBaseState.nameHash == stunState)
			{
				return State.Dead;
			}
			if (currentBaseState.nameHash == locomotionState)
			{
				return currentSpeed > SPEED_WALK_OR_IDLE_FILTER ? State.Walk : State.Idle;
			}
			return State.Dead;
		}
	}

	protected override void Update()
	{
		if (isPause)
		{
			return;
		}

		currentBaseState = Animator.GetCurrentAnimatorStateInfo(0);

		if (currentBaseState.IsTag("Locomotion"))
		{
			if (currentSpeed > 0.1f)
			{
				Animator.speed = 1;
			}
			// The parameter moves part of the way each frame toward the normalised speed. With
			// currentSpeed 10 and maxSpeed 10 the target is 1; with currentSpeed 0 the parameter
			// eases toward 0.
			Animator.SetFloat("speed", Mathf.Lerp(Animator.GetFloat("speed"), currentSpeed / maxSpeed, CHANGE_ANIMATOR_SPEED_FIELD_FACTOR));
		}

		if (Input.GetKeyDown(KeyCode.D))
		{
			Death();
		}
		if (Input.GetKeyDown(KeyCode.A))
		{
			Attack(AttackTypeEnum.Default);
		}
		if (Input.GetKeyDown(KeyCode.B))
		{
			Reset();
		}
		if (Input.GetKeyDown(KeyCode.S))
		{
			TurnOnStun();
		}
		if (Input.GetKeyDown(KeyCode.Q))
		{
			TurnOffStun();
		}
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			Attack(AttackTypeEnum.First);
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			Attack(AttackTypeEnum.Second);
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			Attack(AttackTypeEnum.Third);
		}
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Clears "isDie" first, then flips stun according to the Animator's current "isStun" value.
	/// </summary>
	public virtual void Stun()
	{
		Animator.SetBool("isDie", false);
		if (Animator.GetBool("isStun"))
		{
			TurnOffStun();
		}
		else
		{
			TurnOnStun();
		}
	}

	#endregion

	#region GamePersonAnimation's implementation

	/// <summary>
	/// Does nothing while the character is moving. Otherwise it counts calls, and when the count
	/// reaches idleFrequency it sets "idle" to 1 and restarts the count; the next call sets it back
	/// to 0. Starting from a zero counter with idleFrequency 3, calls four, eight and so on pick
	/// the alternate idle.
	/// </summary>
	public override void IdleEnd()
	{
		if (currentSpeed > 0.1f)
		{
			return;
		}
		if (idleCounter >= idleFrequency)
		{
			idleNumber = 1;
			Animator.SetFloat("idle", idleNumber);
			idleCounter = 0;
		}
		else
		{
			if (idleNumber == 1)
			{
				idleNumber = 0f;
				Animator.SetFloat("idle", idleNumber);
			}
			idleCounter++;
		}
	}

	#endregion

	#region Attack

	/// <summary>
	/// Raises "isAttack" and holds it until the stored state carries the AttackAnimation tag, then
	/// clears it so the transition fires once. While the character is paused the stored state stops
	/// updating and the wait goes on.
	/// </summary>
	protected override System.Collections.IEnumerator ActivateAttackCoroutine()
	{
		idleNumber = 0;
		Animator.SetBool("isAttack", true);

		while (!currentBaseState.IsTag("AttackAnimation"))
		{
			yield return null;
		}

		Animator.SetBool("isAttack", false);
	}

	public override void Resume()
	{
		isPause = false;
	}
	#endregion
}
