/*
 * Makes its owner invisible in a repeating cycle until the owner is hit. Run starts the cooldown,
 * and when it times out StopCooldown starts the active timer for duration. During that time
 * IsActive and IsInvisible are true and IsFindTarget is false. ActiveEnd then restarts the
 * cooldown if the owner is alive. A hit ends any active phase and sets hitted, which blocks every
 * later phase until Reset clears it.
 */
using UnityEngine;

public class InvisibleCast:CastBase
{
    [SerializeField]
    float duration;

    /// <summary>
    /// Built lazily on the cast's own GameObject, with its timeout wired once to ActiveEnd.
    /// </summary>
    Timer activeTimer;

    Timer ActiveTimer
    {
        get
        {
            if (activeTimer == null)
            {
                activeTimer = TimerManager.Instance.GetTimer(gameObject, false);
                activeTimer.OnTimeOutTick += ActiveEnd;
            }
            return activeTimer;
        }
    }

    /// <summary>
    /// Example: cooldown 3 and duration 2 give 3 seconds visible, then 2 invisible, then 3 visible
    /// again, repeating while the owner lives and is not hit.
    /// </summary>
    void ActiveEnd(Timer timer)
    {
        timer.StopTimer();
        timer.ResetTimer();
        // The active timer was just stopped, so CanActive holds here; lastOwner comes from the
        // last Run and must be set by then.
        if (!hitted)
            if (CanActive)
                if (!lastOwner.IsDeath)
                     CooldownTimer.StartTimer(Cooldown);
    }

    protected override Timer CooldownTimer
    {
        get
        {
            if (cooldownTimer == null)
            {
                cooldownTimer = TimerManager.Instance.GetTimer(gameObject, false);
                cooldownTimer.OnTimeOutTick += StopCooldown;
                cooldownTimer.OnTimeOutTickProgress += CooldownProgress;
            }
            return cooldownTimer;
        }
    }

    public override bool IsFindTarget
    {
        get { return !IsActive; }
    }

    public override bool IsInvisible
    {
        get { return IsActive; }
    }

    public override bool IsActive
    {
        // A hit forces false even if the active timer is still running.
        get { return !hitted ? ActiveTimer.IsStarted : false; }
    }
    
    bool hitted;
    
    /// <summary>
    /// Stop halts both timers and raises OnCastDeactivated; hitted is set even when the cast was
    /// not active.
    /// </summary>
    public override void Hit(DamageInfo hitInfo)
    {
        if (IsActive)
            Stop();
        hitted = true;
    }

    protected override void StopCooldown(Timer timer)
    {
        base.StopCooldown(timer);
        if (!hitted)
            ActiveTimer.StartTimer(duration);
    }

    public override void Run(GamePerson owner)
    {
        // Does nothing once hit, while active, or when the owner is dead; the invisible phase
        // comes only after the first cooldown, not at once.
        if (!hitted)
            if (CanActive)
                if (!owner.IsDeath)
                {
                    CooldownTimer.StartTimer(Cooldown);
                    base.Run(owner);
                }
    }

    public override void Stop()
    {
        ActiveTimer.StopTimer();
        ActiveTimer.ResetTimer();
        base.Stop();
    }

    /// <summary>
    /// Only clears the hit flag and starts no timer, so a new Run is needed to resume the cycle.
    /// </summary>
    public override void Reset()
    {
        hitted = false;
    }
}
