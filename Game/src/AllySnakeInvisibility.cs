/*
 * Timed invisibility. Run stops the owner, plays the first attack animation and waits for the
 * first custom animation event, which starts a timer for Parameters.Time. IsInvisible and IsActive
 * follow the timer's IsWork flag. A timeout, Stop or Reset stops and resets the timer.
 */
using UnityEngine;
using System;

public class AllySnakeInvisibility : AllyAbilityBase
{
    private Timer activeTimer;
    private Timer ActiveTimer
    {
        get
        {
            if (activeTimer == null)
            {
                activeTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject, false);
                activeTimer.OnTimeOutTick += ActiveEnd;
            }
            return activeTimer;
        }
    }

    public override AttackTypeEnum Type { get { return AttackTypeEnum.First; } }

    public override bool IsInvisible { get { return IsActive; } }

    public override bool IsActive { get { return ActiveTimer.IsWork; } }

    public override bool Run()
    {
        if (!CanActive || owner.IsDeath)
        {
            return false;
        }
        owner.StopMovement();
        StartAnimation(Type);
        // Removing before adding leaves only one subscription after repeated Run calls.
        owner.Animator.OnCustomOneCall -= ActivateAbility;
        owner.Animator.OnCustomOneCall += ActivateAbility;
        return true;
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
    }

    public override void Destroy()
    {
        // Uses the field, so no timer is created only to be destroyed.
        Destroy(activeTimer);
        activeTimer = null;
        base.Destroy();
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }
        // One-shot: after this, the next animation event needs a new Run.
        owner.Animator.OnCustomOneCall -= ActivateAbility;
        var currentParameters = Parameters;
        ActiveTimer.StartTimer(currentParameters.Time);
    }

    private void ActiveEnd(Timer timer)
    {
        // Leaves a timer that is not working untouched.
        if (!IsActive)
        {
            return;
        }

        timer.StopTimer();
        timer.ResetTimer();
    }
}
