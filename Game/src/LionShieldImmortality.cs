/*
 * Gives the hero a timed immortality window. Run checks readiness, stops the hero, restarts the
 * cooldown at once and plays the First animation. The animator's OnCustomOneCall event then
 * reaches ActivateAbility, which starts a lazily created timer for Parameters.Time. While that
 * timer reports IsStarted, IsActive and IsImmortal are true, and the effect shows as displayed
 * when Level is above zero. The timer's time-out and Reset end the effect through ActiveEnd, Stop
 * stops and resets the timer, and Destroy releases it.
 */
using System;
using UnityEngine;

public class LionShieldImmortality : AbilityCooldownBase, IDisplayedEffect
{
    #region Instance fields
    private Timer activeTimer;
    #endregion
    #region Interface properties
    public override AttackTypeEnum Type                     { get { return AttackTypeEnum.First; } }
    #endregion
    #region Instance properties
    public string EffectIconName { get { return "effect_icon_shield_immortality"; } }
    public bool   EffectIsActive { get { return this.IsActive && this.Level > 0; } }
    public string EffectName     { get { return "DisplayedEffect_Lion_ShieldImmortality_name"; } }

    /// <summary>
    /// The timer is taken from the TimerManager on first access, and ActiveEnd is attached to its
    /// time-out only then, so each timer instance gets one handler. After Destroy nulls the field,
    /// the next access builds and wires a new timer.
    /// </summary>
    private Timer ActiveTimer
    {
        get
        {
            if (activeTimer == null)
            {
                activeTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(this.gameObject);
                this.activeTimer.OnTimeOutTick += this.ActiveEnd;
            }

            return activeTimer;
        }
    }
    #endregion

    #region Instance methods

    public override float GetAttackSpeed(float baseAttackSpeed)
    {
        // Applies the coefficient whether or not the effect is active; for example, a base of 1.5
        // with AttackSpeedCoef 2 gives 3.
        return baseAttackSpeed * Parameters.AttackSpeedCoef;
    }

    public override bool IsImmortal
    {
        get { return IsActive; }
    }

    public override bool IsActive
    {
        get { return ActiveTimer.IsStarted; }
    }

    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            owner.StopMovement();

            // The cooldown is reset and restarted when the cast begins, not when the animation
            // event arrives.
            CooldownTimer.ResetTimer();
            StartCooldown(Parameters.Cooldown);

            StartAnimation(Type);
            // Removing before adding leaves a single subscription if Run is called again before
            // the event fires.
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
        Destroy(activeTimer);
        activeTimer = null;
        base.Destroy();
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
            return;

        owner.Animator.OnCustomOneCall -= ActivateAbility;

        ActiveTimer.StartTimer(Parameters.Time);

        owner.CachedCollider.enabled = false;
        owner.CachedCollider.enabled = true;

        base.Run();
    }

    private void ActiveEnd(Timer timer)
    {
        // Returns early when the timer is not started, so the stop, reset and ActiveEnded steps
        // only run while the effect is on.
        if (!IsActive)
            return;
        
        timer.StopTimer();
        timer.ResetTimer();

        ActiveEnded();
    }

    #endregion
}
