/*
 * Adds a cooldown to an ability on top of AbilityBase. A timer fetched lazily from TimerManager
 * moves the state from Recharge back to Ready and relays its progress and remaining time through
 * public events. Subclasses call StartCooldown when a cast lands and ActiveEnded when their active
 * phase is over. CanActive refuses while the timer runs.
 */
using UnityEngine;

public abstract class AbilityCooldownBase : AbilityBase 
{
	public event System.Action<AbilityCooldownBase> OnAbilityCooldownEnded;

	public event System.Action<float> OnAbilityCooldownProgressChange;

	public event System.Action<float> OnAbilityCooldownRemainingTimeChange;

	protected Timer cooldownTimer;

	/// <summary>
	/// The timer is created on first read and its three handlers are hooked once, so later reads
	/// reuse the same subscribed timer.
	/// </summary>
	public virtual Timer CooldownTimer {
		get {
			if (cooldownTimer == null) {
				cooldownTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer (gameObject);
				cooldownTimer.OnTimeOutTick += StopCooldown;
				cooldownTimer.OnTimeOutTickProgress += CooldownProgress;
				cooldownTimer.OnTimeOutTickRemainingTime += RemainingTime;
			}
			return cooldownTimer;
		}
	}

	public override bool CanActive {
		get 
		{
			return base.CanActive && !CooldownTimer.IsStarted;
		}
	}

	public override void Stop()
	{
		if (cooldownTimer != null)
		{
			cooldownTimer.StopTimer();
			cooldownTimer.ResetTimer();
		}
		base.Stop();
	}

	public override void Reset()
	{
		if (cooldownTimer != null)
		{
			StopCooldown(cooldownTimer);
		}
		// Progress 1 is pushed even when no timer exists, so listeners see a full, ready cooldown
		// after a reset.
		CooldownProgress(1f);

		base.Reset();
	}

	public override void Destroy()
	{
		GameObject.Destroy(cooldownTimer);
		// Nulling the field lets the property fetch and hook a fresh timer if it is read again.
		cooldownTimer = null;
		base.Destroy();
	}

	protected void ActiveEnded()
	{
		// Calls AbilityBase.Stop directly, skipping this class's Stop, so a running cooldown timer
		// is neither stopped nor reset.
		base.Stop();
	}

	protected virtual void StopCooldown(Timer timer)
	{
		state = AbilityState.Ready;
		timer.StopTimer();
		timer.ResetTimer();
		if (OnAbilityCooldownEnded != null)
		{
			OnAbilityCooldownEnded(this);
		}
	}

	protected virtual void StartCooldown(float time)
	{
		state = AbilityState.Recharge;
		CooldownTimer.StartTimer(time);
	}

	private void CooldownProgress(float progress)
	{
		if (OnAbilityCooldownProgressChange != null)
		{
			OnAbilityCooldownProgressChange(progress);
		}
	}

	private void RemainingTime(float time)
	{
		if (OnAbilityCooldownRemainingTimeChange != null)
		{
			OnAbilityCooldownRemainingTimeChange(time);
		}
	}
}
