/*
 * Rage buff on a cooldown. Run starts the cooldown at once and plays the first attack animation.
 * That animation's OnCustomOneCall event starts a second timer for Parameters.Time, and while it
 * runs the damage and attack speed coefficients apply and the effect is shown if leveled. When
 * that timer times out, ActiveEnd stops it and ends the active phase.
 */
using UnityEngine;

public class BearRage : AbilityCooldownBase, IDisplayedEffect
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
			return AttackTypeEnum.First;
		}
	}

	public string EffectIconName => "effect_icon_bear_rage";

	public bool EffectIsActive => IsActive && Level > 0;

	public string EffectName => "DisplayedEffect_Bear_Rage_name";

	public override float GetDamage(float baseDamage)
	{
		// Gives 0 while inactive, otherwise base times the coefficient; 100 with a coefficient of
		// 0.5 gives 50.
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
			// The cooldown is reset and then started at cast time, not when the buff ends.
			CooldownTimer.ResetTimer();
			StartCooldown(Parameters.Cooldown);

			StartAnimation(Type);
			owner.Animator.OnCustomOneCall -= ActivateAbility;
			owner.Animator.OnCustomOneCall += ActivateAbility;
			return true;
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
		base.Stop();
	}

	public override void Destroy()
	{
		GameObject.Destroy(activeTimer);
		activeTimer = null;
		base.Destroy();
	}

	void ActivateAbility()
	{
		if (owner == null || owner.IsDeath)
		{
			return;
		}
		owner.Animator.OnCustomOneCall -= ActivateAbility;
		ActiveTimer.StartTimer(Parameters.Time);
		owner.CachedCollider.enabled = false;
		owner.CachedCollider.enabled = true;
		base.Run();
	}

	void ActiveEnd(Timer timer)
	{
		// Reset calls this even when the buff is idle; the guard keeps an idle ability from ending
		// its active phase again.
		if (!IsActive)
		{
			return;
		}

		timer.StopTimer();
		timer.ResetTimer();

		ActiveEnded();
	}
}
