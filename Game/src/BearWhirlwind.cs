/*
 * Spin attack whose cooldown starts only when the spin ends. Run starts an active timer for
 * Parameters.Time, sets the state to Activating and hooks ActivateDamage to OnCustomTwoCall. Each
 * time the animation fires that event, ActivateDamage hits enemies around the owner. When the
 * timer times out, ActiveEnd clears the animator flag, unhooks the damage, starts the cooldown and
 * ends the active phase.
 */
using UnityEngine;

public class BearWhirlwind : AbilityCooldownBase 
{
	Timer activeTimer;
	Timer ActiveTimer {
		get {
			if (activeTimer == null) {
				activeTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject);
				activeTimer.OnTimeOutTick += ActiveEnd;
			}
			return activeTimer;
		}
	}
	
	public override AttackTypeEnum Type {
		get {
			return AttackTypeEnum.Second;
		}
	}

	/// <summary>
	/// Lock time is the active time plus one, so a Time of 3 gives 4.
	/// </summary>
	public override float LockTime => Parameters.Time + 1;

	public override float GetDamage(float baseDamage)
	{
		return IsActive ? baseDamage * Parameters.DamageCoef : 0;
	}

	public override float GetAttackSpeed(float baseAttackSpeed)
	{
		return IsActive ? baseAttackSpeed * Parameters.AttackSpeedCoef : 0;
	}

	public override bool IsActive
	{
		get {
			return ActiveTimer.IsStarted;
		}
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath)
		{
			owner.StopMovement();
			// Resetting leaves the cooldown timer unstarted during the spin; the cooldown begins
			// only in ActiveEnd.
			CooldownTimer.ResetTimer();
			ActiveTimer.StartTimer(Parameters.Time);
			state = AbilityState.Activating;
			StartAnimation(Type);
			owner.Animator.OnCustomTwoCall -= ActivateDamage;
			owner.Animator.OnCustomTwoCall += ActivateDamage;
			return base.Run();
		}
		return false;
	}

	public override void Reset()
	{
		ActiveEnd(ActiveTimer);
		base.Reset();
	}

	public override void Stop()
	{
		ActiveTimer.StopTimer();
		ActiveTimer.ResetTimer();
		if (owner != null)
		{
			// Clearing the animator's ability number and unhooking the damage keep a stopped spin
			// from dealing further hits.
			owner.Animator.SetInt("abilityNumber", 0);
			owner.Animator.OnCustomTwoCall -= ActivateDamage;
		}
		base.Stop();
	}

	public override void Destroy()
	{
		GameObject.Destroy(activeTimer);
		activeTimer = null;
		base.Destroy();
	}

	void ActivateDamage()
	{
		if (owner == null || owner.IsDeath)
		{
			return;
		}
		var parameters = Parameters;
		// Damage is computed again on each animation event from the owner's current damage.
		var damage = owner.Damage * parameters.DamageCoef;
		var list = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, parameters.Radius);
		foreach (var enemy in list)
		{
			SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, damage);
		}
	}

	void ActiveEnd(Timer timer)
	{
		if (!IsActive)
		{
			return;
		}
		ActiveTimer.StopTimer();
		ActiveTimer.ResetTimer();
		if (owner != null) 
		{
			owner.Animator.SetInt("abilityNumber", 0);
			owner.Animator.OnCustomTwoCall -= ActivateDamage;
		}
		StartCooldown(Parameters.Cooldown);
		ActiveEnded();
	}
}
