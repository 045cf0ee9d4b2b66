/*
 * Timed active ability. Run plays the third attack animation and waits for the animator's third
 * custom event. That event starts a timer for Parameters.Duration and shows a particle effect.
 * While the timer is started the ability counts as active and Update keeps the effect above the
 * owner. A timeout, Stop or Reset hides the effect and resets the timer.
 */
using UnityEngine;
using System;

public class AllyHawkExcellentShooter : AllyAbilityBase
{
    [SerializeField]
    private ParticleSystem abilityEffect;

    private Transform effectTransform;

    private Timer activeTimer;
    /// <summary>
    /// Created on first use from TimerManager; its timeout calls ActiveEnd.
    /// </summary>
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

    private Transform EffectTransform
    {
        get { return effectTransform ?? (effectTransform = abilityEffect.transform); }
    }

    public override AttackTypeEnum Type { get { return AttackTypeEnum.Third; } }

    public override bool IsActive { get { return ActiveTimer.IsStarted; } }

    public override void Reset()
    {
        ActiveEnd(ActiveTimer);
        base.Reset();
    }
    public override bool Run()
    {
        if (!CanActive || owner.IsDeath)
        {
            return false;
        }
        StartAnimation(Type);
        owner.Animator.OnCustomThreeCall -= ActivateAbility;
        // Removing before adding leaves only one subscription after repeated Run calls.
        owner.Animator.OnCustomThreeCall += ActivateAbility;
        return true;
    }

    public override void Stop()
    {
        SwitchEffect(false);
        ActiveTimer.StopTimer();
        ActiveTimer.ResetTimer();
    }

    public override void Destroy()
    {
        // Uses the field rather than the property, so no timer is created only to be destroyed.
        Destroy(activeTimer);
        activeTimer = null;
        base.Destroy();
    }

    private void Update()
    {
        if (owner != null && IsActive)
        {
            // Keeps the effect 4 units above the owner while it is active.
            EffectTransform.position = owner.Position + Vector3.up * 4;
        }
    }

    private void ActiveEnd(Timer timer)
    {
        timer.StopTimer();
        timer.ResetTimer();
        SwitchEffect(false);
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }
        // One-shot: after this, the next animation event needs a new Run.
        owner.Animator.OnCustomThreeCall -= ActivateAbility;
        var currentParameters = Parameters;
        ActiveTimer.StartTimer(currentParameters.Duration);
        SwitchEffect(true);
    }

    private void SwitchEffect(bool isOn)
    {
        if (isOn)
        {
            abilityEffect.gameObject.SetActive(isOn);
            abilityEffect.Play();
        }
        else
        {
            abilityEffect.Stop();
            abilityEffect.gameObject.SetActive(isOn);
        }
    }
}
