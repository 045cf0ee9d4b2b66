/*
 * Places a poison pool at a tapped ground point that hurts the enemies inside it once per timer
 * second. Selection follows the same Ready, Wait and Activating cycle as the other targeted spider
 * abilities, but only point and UI touches are handled here. The third custom animation event
 * places and plays the pool effect, starts the active timer for Parameters.Time and starts the
 * cooldown. The timer's second ticks drive the damage, and its timeout, Reset or Stop ends the
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderPoisonPool : AbilityCooldownBase
{
	[SerializeField]
	private AbilitiesParticleSystem poolEffect;

	private Vector3 targetPosition;

	private Timer activeTimer;

	/// <summary>
	/// Creates the timer on first access and hooks its timeout to ActiveEnd. After Destroy clears
	/// the field, the next access creates a new one.
	/// </summary>
	private Timer ActiveTimer
	{
		get
		{
			if (activeTimer == null)
			{
				activeTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(base.gameObject, false);
				activeTimer.OnTimeOutTick += ActiveEnd;
			}
			return activeTimer;
		}
	}

	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.Third;
		}
	}

	public override bool IsActive
	{
		get
		{
			// The pool counts as active exactly while its timer is running.
			return ActiveTimer.IsStarted;
		}
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath)
		{
			// A second Run while waiting cancels targeting and reports false.
			if (state == AbilityState.Wait)
			{
				EndListenInput();
				owner.ListenInput();
				state = AbilityState.Ready;
				return false;
			}
			if (state == AbilityState.Ready)
			{
				owner.OnDeath -= HeroDead;
				owner.OnDeath += HeroDead;
				Owner.StopMovement();
				StartListenInput();
				return true;
			}
		}
		return false;
	}

	public override void UpdateState()
	{
		StartCoroutine("DeffedEndListenInput");
	}

	private void OnTouchToPoint(Vector3 position)
	{
		owner.CachedTransform.LookAt(new Vector3(position.x, owner.Position.y, position.z));
		targetPosition = position;
		state = AbilityState.Activating;
		StartAnimation(Type);
		owner.Animator.OnCustomThreeCall -= ActivateAbility;
		owner.Animator.OnCustomThreeCall += ActivateAbility;
		// The state stays Activating until the animation event places the pool.
		EndListenInput();
	}

	private void StartListenInput()
	{
		AbilitySelected();
		owner.DontListenInput();
		state = AbilityState.Wait;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToPointEvent -= OnTouchToPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToPointEvent += OnTouchToPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent += OnTouchUI;
	}

	private void OnTouchUI(GameObject ui)
	{
		// A UI touch cancels after 0.2 s, so a point touch in the meantime can still win.
		StartCoroutine("DeffedEndListenInput");
	}

	private IEnumerator DeffedEndListenInput()
	{
		yield return new WaitForSeconds(0.2f);
		if (state == AbilityState.Wait)
		{
			EndListenInput();
			owner.ListenInput();
			state = AbilityState.Ready;
		}
	}

	private void HeroDead(GamePerson oner)
	{
		EndListenInput();
		owner.ListenInput();
		if (state == AbilityState.Wait)
		{
			state = AbilityState.Ready;
		}
	}

	private void EndListenInput()
	{
		owner.OnDeath -= HeroDead;
		AbilityDeselected();
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToPointEvent -= OnTouchToPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
	}

	public override void Reset()
	{
		// ActiveEnd returns early when the timer is not running, so resetting an idle ability only
		// runs the base reset.
		ActiveEnd(ActiveTimer);
		base.Reset();
	}

	public override void Stop()
	{
		ActiveTimer.StopTimer();
		ActiveTimer.ResetTimer();
		if (owner != null)
		{
			owner.Animator.OnCustomThreeCall -= ActivateAbility;
		}
		base.Stop();
	}

	public override void Destroy()
	{
		// The field is cleared after destroying so that ActiveTimer creates a fresh timer next
		// time.
		UnityEngine.Object.Destroy(activeTimer);
		activeTimer = null;
		base.Destroy();
	}

	private void ActivateAbility()
	{
		if (!(owner == null) && !owner.IsDeath)
		{
			// The pool is positioned and configured before Play so that it appears at the stored
			// point.
			poolEffect.Position = targetPosition;
			poolEffect.SettingUPSystem(this);
			poolEffect.Play();
			owner.Animator.OnCustomThreeCall -= ActivateAbility;
			ActiveTimer.StartTimer(Parameters.Time);
			ActiveTimer.OnSecondTick -= CheckField;
			// Removing before adding stops repeated activations from stacking damage ticks.
			ActiveTimer.OnSecondTick += CheckField;
			StartCooldown(Parameters.Cooldown);
			owner.ListenInput();
		}
	}

	private void CheckField()
	{
		if (!(owner == null))
		{
			Parameters parameters = Parameters;
			float damage = owner.Damage * parameters.DamageCoef;
			// The damage is computed once per tick from the current owner stats. Example: Damage
			// 30 and DamageCoef 0.4 deal 12 to each enemy within Radius of the pool.
			List<GamePerson> enemiesInRange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(poolEffect.Position, parameters.Radius);
			using (List<GamePerson>.Enumerator enumerator = enemiesInRange.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					GamePerson current = enumerator.Current;
					SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, current, owner.DamageType, damage);
				}
			}
		}
	}

	private void ActiveEnd(Timer timer)
	{
		if (!IsActive)
		{
			return;
		}
		// Unhooks the damage tick before stopping the timer, so no tick lands after the pool ends.
		ActiveTimer.OnSecondTick -= CheckField;
		ActiveTimer.StopTimer();
		ActiveTimer.ResetTimer();
		if (owner != null)
		{
			owner.Animator.OnCustomThreeCall -= ActivateAbility;
		}
		ActiveEnded();
		// Clears the stored point so that the next cast must set its own.
		targetPosition = Vector3.zero;
		poolEffect.Stop();
	}
}
