/*
 * Base animation controller for game characters, wrapping a Unity Animator. Each frame, Update
 * caches the base-layer state info, and CurrentState maps its full-path hash to a State. The
 * coroutines started by attacks, abilities, death and resets set Animator parameters, then poll
 * that cached info until a state with the expected tag appears, so they only progress while Update
 * runs. Private callbacks forward animation moments as events to sound, effect and gameplay
 * listeners. Idle variants alternate through a counter advanced by each idle-end callback.
 */
using UnityEngine;
using System;
using System.Collections;

public abstract class GamePersonAnimation : CachedMonoBehaviour, IAnimation {
	
	/// <summary>
	/// Below this value, the locomotion blend or agent speed counts as standing (Idle).
	/// </summary>
	protected const float SPEED_WALK_OR_IDLE_FILTER = 0.01f;
	/// <summary>
	/// The fraction of the remaining gap covered per step when smoothing the speed and idle blend
	/// values.
	/// </summary>
	protected const float CHANGE_ANIMATOR_SPEED_FIELD_FACTOR = 0.25f;
	protected const float DEFAULT_ANIMATOR_SPEED = 1.0f;
	
	public bool isDebug = false;

	protected Animator animator;
	/// <summary>
	/// Refreshed only by Update, so while paused it goes stale and any coroutine waiting on a tag
	/// keeps waiting.
	/// </summary>
	protected AnimatorStateInfo currentBaseState;
	/// <summary>
	/// Counts idle-end callbacks since the last switch to the alternate idle; Attack resets it to
	/// 0.
	/// </summary>
	protected int idleCounter;
	/// <summary>
	/// 0 selects the default idle variant and 1 the alternate one.
	/// </summary>
	protected float idleNumber;
	protected bool isPause = false;
	
	/// <summary>
	/// Full-path hashes compared against AnimatorStateInfo.nameHash. They only match if the
	/// controller uses these exact state names on the base layer.
	/// </summary>
	protected int locomotionState = Animator.StringToHash("Base Layer.Locomotion");
	protected int idleAttackState = Animator.StringToHash("Base Layer.IdleAttack");		
	protected int attackState = Animator.StringToHash("Base Layer.Attack");
	protected int idleAbilityState = Animator.StringToHash("Base Layer.IdleAbility");		
	protected int abilityState1 = Animator.StringToHash("Base Layer.Ability_1");
	protected int abilityState2 = Animator.StringToHash("Base Layer.Ability_2");
	protected int abilityState3 = Animator.StringToHash("Base Layer.Ability_3");
	protected int deadState = Animator.StringToHash("Base Layer.Dead");	
	protected int stunState = Animator.StringToHash("Base Layer.Stun");				
	
	/// <summary>
	/// Default idle cycles before the alternate one. With 3, idle-end calls move the counter
	/// 0→1→2→3, and the fourth call switches to variant 1 and sets the counter back to 0.
	/// </summary>
	protected int idleFrequency = 3;

	#region Events

	public event Action OnCustomOneCall;
	public event Action OnCustomOneCallSound;
	public event Action OnCustomOneCallEffect;
	public event Action OnFirstAbilityStarted;

	public event Action OnCustomTwoCall;
	public event Action OnCustomTwoCallSound;
	public event Action OnCustomTwoCallEffect;
	public event Action OnSecondAbilityStarted;

	public event Action OnCustomThreeCall;
	public event Action OnCustomThreeCallSound;
	public event Action OnCustomThreeCallEffect;
	public event Action OnThirdAbilityStarted;
	
	public event Action OnIdleStarted;
	public event Action OnIdleSound;
	public event Action OnIdleEnded;

	public event Action OnWalkStarted;
	public event Action OnStepSound;	
	public event Action OnWalkEnded;
	public event Action OnStunStarted;
	public event Action OnStunSound;
	public event Action OnStunEnded;
	public event Action OnDeadStarted;
	public event Action OnDeadSound;
	public event Action OnDeadEnded;
	
	public event Action OnAttackStarted;
	public event Action OnAttackSound;	
	public event Action OnAttackFxRunned;
	public event Action OnAttackHitted;
	public event Action OnAttackHitRunned;
	public event Action OnAttackEnded;

	public event Action OnAttackBreak;
	public event Action OnAbilityBreak;

	#endregion

	#region Callbacks

	/// <summary>
	/// Each callback raises its event only when a handler is attached, since invoking an empty
	/// event throws. Each custom call has separate general, sound and effect events plus an
	/// ability-start event, so listeners subscribe only to the ones they handle.
	/// </summary>
	private void AnimCustomOne() {
		if (OnCustomOneCall != null) {
			OnCustomOneCall();
		}
	}

	private void AnimCustomOneSound() {
		if (OnCustomOneCallSound != null) {
			OnCustomOneCallSound();
		}
	}

	private void AnimCustomOneEffect() {
		if (OnCustomOneCallEffect != null) {
			OnCustomOneCallEffect();
		}
	}

	private void AnimFirstAbilityStart() {
		if (OnFirstAbilityStarted != null) {
			OnFirstAbilityStarted();
		}
	}
	
	private void AnimCustomTwo() {
		if (OnCustomTwoCall != null) {
			OnCustomTwoCall();
		}
	}

	private void AnimCustomTwoSound() {
		if (OnCustomTwoCallSound != null) {
			OnCustomTwoCallSound();
		}
	}

	private void AnimCustomTwoEffect() {
		if (OnCustomTwoCallEffect != null) {
			OnCustomTwoCallEffect();
		}
	}

	private void AnimSecondAbilityStart() {
		if (OnSecondAbilityStarted != null) {
			OnSecondAbilityStarted();
		}
	}

	private void AnimCustomThree() {
		if (OnCustomThreeCall != null) {
			OnCustomThreeCall();
		}
	}

	private void AnimCustomThreeSound() {
		if (OnCustomThreeCallSound != null) {
			OnCustomThreeCallSound();
		}
	}

	private void AnimCustomThreeEffect() {
		if (OnCustomThreeCallEffect != null) {
			OnCustomThreeCallEffect();
		}
	}

	private void AnimThirdAbilityStart() {
		if (OnThirdAbilityStarted != null) {
			OnThirdAbilityStarted();
		}
	}
	
	private void AnimIdleBegin() {
		if (OnIdleStarted != null) {
			OnIdleStarted();
		}
	}

	private void AnimIdleSound() {
		if (OnIdleSound != null) {
			OnIdleSound();
		}
	}
	
	private void AnimIdleEnd() {
		if (OnIdleEnded != null) {
			OnIdleEnded();
		}
	}
	
	private void AnimWalkBegin() {
		if (OnWalkStarted != null) {
			OnWalkStarted();
		}
	}

	private void AnimStep() {
		if (OnStepSound != null) {
			OnStepSound();
		}
	}
	
	private void AnimWalkEnd() {
		if (OnWalkEnded != null) {
			OnWalkEnded();
		}
	}
	
	private void AnimStunBegin() {
		if (OnStunStarted != null) {
			OnStunStarted();
		}
	}

	private void AnimStunSound() {
		if (OnStunSound != null) {
			OnStunSound();
		}
	}
	
	private void AnimStunEnd() {
		if (OnStunEnded != null) {
			OnStunEnded();
		}
	}
	
	private void AnimDeadBegin() {
		if (OnDeadStarted != null) {
			OnDeadStarted();
		}
	}

	private void AnimDeadSound() {
		if (OnDeadSound != null) {
			OnDeadSound();
		}
	}
	
	private void AnimDeadEnd() {
		if (OnDeadEnded != null) {
			OnDeadEnded();
		}
	}
	
	private void AnimAttackBegin() {
		if (OnAttackStarted != null) {
			OnAttackStarted();
		}
	}

	private void AnimAttackSound() {
		if (OnAttackSound != null) {
			OnAttackSound();
		}
	}
	
	private void AnimAttackFxRun() {
		if (OnAttackFxRunned != null) {
			OnAttackFxRunned();
		}
	}
	
	private void AnimAttackHit() {
		if (OnAttackHitted != null) {
			OnAttackHitted();
		}
	}
	
	private void AnimAttackRunHit() {
		if (OnAttackHitRunned != null) {
			OnAttackHitRunned();
		}
	}
	
	private void AnimAttackEnd() {
		if (OnAttackEnded != null) {
			OnAttackEnded();
		}
	}

	#endregion

	#region IAnimation implementation

	protected virtual Animator Animator {
		get {
			return this.animator ?? (this.animator = this.GetComponent<Animator>());
		}
	}

	/// <summary>
	/// Reads the live animator parameter, so it shows the number set by ActivateAbilityCoroutine
	/// until that coroutine clears it.
	/// </summary>
	public int AbilityNumber {
		get {
			return this.Animator.GetInteger("abilityNumber");
		}
	}

	/// <summary>
	/// The base duration is 0 for every state; subclasses return real values for the states they
	/// time.
	/// </summary>
	public virtual float AnimationDuration(State animationState) {
		return 0.0f;
	}
	
	public virtual float IdleNumber {
		get {
			return idleNumber;
		}
	}
	
	/// <summary>
	/// Locomotion reads Walk while the "speed" blend is above 0.01, otherwise Idle. Unmatched states
	/// report Dead.
	/// </summary>
	public virtual State CurrentState {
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
				
				return (Animator.GetFloat("speed") > SPEED_WALK_OR_IDLE_FILTER ? State.Walk : State.Idle);
			}
			
			return State.Dead;
		}
	}

	/// <summary>
	/// Subscribing IdleEnd here makes every idle-end callback advance the idle counter, using a
	/// subclass's override where there is one.
	/// </summary>
	protected virtual void Start() {
		
		this.currentBaseState = Animator.GetCurrentAnimatorStateInfo(0);
		Animator.speed = DEFAULT_ANIMATOR_SPEED;
		OnIdleEnded += IdleEnd;
	}
	
	protected virtual void Update() {
		
		if (isPause) {
			return;
		}
		
		currentBaseState = Animator.GetCurrentAnimatorStateInfo(0);
	}
	
	/// <summary>
	/// The call after the alternate idle restores variant 0 and counting resumes. The animator's
	/// "idle" float is written only when the variant actually changes.
	/// </summary>
	public virtual void IdleEnd() {
		
		if (idleCounter >= idleFrequency) {
			
			idleNumber = 1.0f;
			Animator.SetFloat("idle", idleNumber);			
			idleCounter = 0; 
			
		} else {
			
			if (idleNumber == 1.0f) {
				idleNumber = 0.0f;
				Animator.SetFloat("idle", idleNumber);
			}			
			idleCounter++;
		}
	}
	
	/// <summary>
	/// Zeroing the speed blend first makes locomotion read as standing, and the idle counter
	/// restarts. A default attack is refused (returns false) while an ability is playing. Any other
	/// type is cast to int and passed on as the ability number. It returns true once an attack or
	/// ability has been requested.
	/// </summary>
	public virtual bool Attack(AttackTypeEnum type = AttackTypeEnum.Default) {

		Animator.SetFloat("speed", 0.0f);
		idleCounter = 0;

		if (type == AttackTypeEnum.Default) {
			
			if (CurrentState == State.Ability) {
				
				return false;
			}
			
			ActivateAttack();
			
		} else {
			
			ActivateAbility((int)type);
		}

		return true;
	}
	
	/// <summary>
	/// Attack, stun and death flags are cleared first, so none is left raised from before when the
	/// death coroutine starts.
	/// </summary>
	public virtual void Death() {
		ResetParameters();
		ActivateDeath();
	}
	
	public virtual void Reset() {
		ResetToDefaultState();
	}
	
	/// <summary>
	/// Only interrupts the ability or attack states. The break event fires before the reset so
	/// listeners such as sound effects can stop their clips. In any other state nothing happens.
	/// </summary>
	public virtual void BreakAttack() {

		if (CurrentState == State.Ability) {
			if (OnAbilityBreak != null) OnAbilityBreak();

			ResetToDefaultState();

		} else if (CurrentState == State.Attack) {
			if (OnAttackBreak != null) OnAttackBreak();

			ResetToDefaultState();
		}
	}
	
	/// <summary>
	/// Resets playback speed so the stun doesn't play at a move or attack multiplier left over from
	/// before.
	/// </summary>
	public virtual void TurnOnStun() {
		this.Animator.SetBool("isStun", true);
		this.Animator.speed = DEFAULT_ANIMATOR_SPEED;
	}
	
	public virtual void TurnOffStun() {
		this.Animator.SetBool("isStun", false);
	}

	/// <summary>
	/// Disabling the Animator freezes playback. With isPause set, Update also stops refreshing the
	/// cached state, so tag-waiting coroutines hold until Resume.
	/// </summary>
	public virtual void Pause() {
		isPause = true;
		this.Animator.enabled = false;
	}
	
	public virtual void Resume() {
		isPause = false;
		this.Animator.enabled = true;
	}

	public virtual void SetBool(string key, bool value) {
		this.Animator.SetBool(key, value);
	}
	
	public virtual void SetFloat(string key, float value) {
		this.Animator.SetFloat(key, value);
	}
	
	public virtual void SetInt(string key, int value) {
		this.Animator.SetInteger(key, value);
	}
	
	#endregion

	protected virtual void ResetParameters() {
		this.Animator.SetBool("isDie", false);
		this.Animator.SetBool("isAttack", false);
		this.Animator.SetBool("isStun", false);
	}
	
	protected virtual void ResetToDefaultState() {
		// Started by name, so StopCoroutine with the same string can cancel it.
		this.StartCoroutine("ResetToDefaultStateCoroutine");
	}
	
	/// <summary>
	/// Raises isRestart, clears the action flags and waits for a Locomotion-tagged state. It then
	/// restores default speed and lowers isRestart so the flag isn't left raised.
	/// </summary>
	protected virtual IEnumerator ResetToDefaultStateCoroutine() {
		
		this.Animator.SetBool("isRestart", true);
		ResetParameters();
		
		while (!this.currentBaseState.IsTag("Locomotion")) {
			
			yield return null;
		}

		this.Animator.speed = DEFAULT_ANIMATOR_SPEED;
		this.Animator.SetBool("isRestart", false);
	}
	
	protected virtual void ActivateAttack() {
		
		this.StartCoroutine("ActivateAttackCoroutine");
	}
	
	/// <summary>
	/// The base version only waits one frame; HeroAnimation and EnemyAnimation override it to start
	/// the attack.
	/// </summary>
	protected virtual IEnumerator ActivateAttackCoroutine() {
		
		yield return null;
	}
	
	protected virtual void ActivateAbility(int number) {

		// Any pending attack flag is cleared before the ability is requested.
		this.Animator.SetBool("isAttack", false);
		this.StartCoroutine("ActivateAbilityCoroutine", number);
	}
	
	/// <summary>
	/// Sets the request, waits until an AbilityAnimation-tagged state is current, then restores
	/// normal speed. It clears both parameters so the request is used only once.
	/// </summary>
	protected virtual IEnumerator ActivateAbilityCoroutine(int number) {
		
		this.Animator.SetBool("isActivatedAbility", true);
		this.Animator.SetInteger("abilityNumber", number);

		while (!this.currentBaseState.IsTag("AbilityAnimation")) {
			
			yield return null;
		}
		
		this.Animator.speed = DEFAULT_ANIMATOR_SPEED;
		
		this.Animator.SetBool("isActivatedAbility", false);
		this.Animator.SetInteger("abilityNumber", 0);
	}
	
	protected virtual void ActivateDeath() {
		
		this.StartCoroutine("ActivateDeathCoroutine");
	}
	
	/// <summary>
	/// isDie stays raised until a Death-tagged state is current, then it is lowered and normal
	/// speed is restored.
	/// </summary>
	protected virtual IEnumerator ActivateDeathCoroutine() {
		
		this.Animator.SetBool("isDie", true);
		
		while (!this.currentBaseState.IsTag("Death")) {
			
			yield return null;
		}
		
		this.Animator.speed = DEFAULT_ANIMATOR_SPEED;
		this.Animator.SetBool("isDie", false);
	}
	
	protected virtual void ChangeIdle(float number) {
		
		this.StartCoroutine("ChangeIdleCoroutine", number);
	}
	
	/// <summary>
	/// Moves the "idle" float a quarter of the way to the target every 0.05 s until it is within
	/// 0.05, then snaps to the target. From 0 to 1 it passes 0.25, 0.44, 0.58 and so on, and stops
	/// after 11 steps at about 0.96, roughly 0.55 s.
	/// </summary>
	protected virtual IEnumerator ChangeIdleCoroutine(float number) {
		
		float currentIdle = this.Animator.GetFloat("idle");
		
		while (Mathf.Abs(number - currentIdle) > 0.05f) {
			
			currentIdle = Mathf.Lerp(currentIdle, number, CHANGE_ANIMATOR_SPEED_FIELD_FACTOR);
			
			this.Animator.SetFloat("idle", currentIdle);
			
			yield return new WaitForSeconds(0.05f);
		}
		
		this.Animator.SetFloat("idle", number);	
	}
}
