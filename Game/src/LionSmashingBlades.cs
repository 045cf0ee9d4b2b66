/*
 * Deals area damage over time around the hero. Run sets the state to Activating and plays the
 * Third animation, and the OnCustomThreeCall event calls ActivateAbility, which starts the
 * cooldown and a new four-second timer. Each second tick hits every enemy within
 * Parameters.Radius, and the time-out detaches both handlers and destroys the timer. IsActive
 * always reports false.
 */
using System;
using UnityEngine;

public class LionSmashingBlades : AbilityCooldownBase
{
    #region Instance fields
    private Timer activeTimer;
    #endregion
    #region Instance properties
    public override bool IsActive { get { return false; } }
    #endregion
    #region Interface properties
    public override AttackTypeEnum Type                     { get { return AttackTypeEnum.Third; } }
    #endregion
    #region Instance methods
    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            state = AbilityState.Activating;

            StartAnimation(Type);
            owner.Animator.OnCustomThreeCall -= ActivateAbility;
            owner.Animator.OnCustomThreeCall += ActivateAbility;

            return true;
        }
        
        return false;
    }

    private void ActivateAbility()
    {
        if (owner == null)
            return;
        
        owner.Animator.OnCustomThreeCall -= ActivateAbility;

        StartCooldown(Parameters.Cooldown);

        // A fresh timer is taken on every activation and both handlers are attached to it;
        // StopTimer undoes this at time-out.
        activeTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject);
        activeTimer.OnSecondTick += SetDamage;
        activeTimer.OnTimeOutTick += StopTimer;
        activeTimer.StartTimer(4f);

        base.Run();
    }

    private void SetDamage()
    {
        if (owner == null)
            return;

        var parameters  = Parameters;
        var damage      = owner.Damage * parameters.DamageCoef;
        var enemies     = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, parameters.Radius);

        foreach (var enemy in enemies)
        {
            // The quarter spreads the coefficient across the four-second timer. With owner damage
            // 100 and DamageCoef 2, each tick deals 50, so four ticks add up to 200.
            SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, damage / 4f);
        }
    }

    private void StopTimer(Timer timer)
    {
        // The null check makes a repeated call a no-op once the timer has been released.
        if (activeTimer != null)
        {
            activeTimer.OnSecondTick -= SetDamage;
            activeTimer.OnTimeOutTick -= StopTimer;
            Destroy(activeTimer);
            activeTimer = null;
        }
    }
    #endregion
}
