/*
 * Creates a damaging cloud around the hero. Run stops the hero, resets the cooldown timer, plays
 * the Second animation and calls ActivateDamage at once. ActivateDamage starts a lazily created
 * timer for Parameters.Time and hooks CheckField to its second tick, and each tick hits every
 * enemy within Parameters.Radius. The cooldown starts only in ActiveEnd, on time-out or Reset,
 * which also sets the animator's abilityNumber to 0. GetDamage and GetAttackSpeed return scaled
 * values only while the timer is started.
 */
using System;
using UnityEngine;

public class SnakeStiflingCloud : AbilityCooldownBase
{
    #region Instance fields
    
    private Timer activeTimer;

    #endregion
    #region Instance properties
    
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
    #region Interface properties
    
    public override AttackTypeEnum  Type { get { return AttackTypeEnum.Second; } }
    /// <summary>
    /// The lock lasts one second longer than the cloud; a Time of 5 gives 6.
    /// </summary>
    public override float           LockTime { get { return Parameters.Time + 1f; } }
    #endregion
    #region Instance methods
    
    public override float GetDamage(float baseDamage)
    {
        // While active, a base of 30 with DamageCoef 0.5 gives 15; while inactive the result is 0.
        return IsActive ? baseDamage * Parameters.DamageCoef : 0;
    }

    public override float GetAttackSpeed(float baseAttackSpeed)
    {
        return IsActive ? baseAttackSpeed * Parameters.AttackSpeedCoef : 0;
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
            CooldownTimer.ResetTimer();

            StartAnimation(Type);
            ActivateDamage();

            // The base Run result is returned here rather than a fixed true.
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
            owner.Animator.SetInt("abilityNumber", 0);
            owner.Animator.OnCustomTwoCall -= ActivateDamage;
        }
        base.Stop();
    }

    public override void Destroy()
    {
        Destroy(activeTimer);
        activeTimer = null;
        base.Destroy();
    }

    private void ActivateDamage()
    {
        if (owner == null || owner.IsDeath)
            return;

        owner.Animator.OnCustomTwoCall -= ActivateDamage;

        var time = Parameters.Time;
        ActiveTimer.StartTimer(time);
        // Removing first keeps one CheckField subscription when ActivateDamage runs again on the
        // same timer.
        ActiveTimer.OnSecondTick -= CheckField;
        ActiveTimer.OnSecondTick += CheckField;
    }

    private void CheckField()
    {
        if (owner != null)
        {
            var parameters  = Parameters;
            var damage      = owner.Damage * parameters.DamageCoef;
            var enemies     = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, parameters.Radius);
            
            foreach (var enemy in enemies)
            {
                SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, damage);
            }
        }
    }

    private void ActiveEnd(Timer timer)
    {
        if (!IsActive)
            return;

        // CheckField is detached before the timer stops, so no further ticks deal damage.
        ActiveTimer.OnSecondTick -= CheckField;

        timer.StopTimer();
        timer.ResetTimer();

        if (owner != null)
        {
            owner.Animator.SetInt("abilityNumber", 0);
            owner.Animator.OnCustomTwoCall -= ActivateDamage;    
        }

        // The cooldown starts only when the cloud ends, so the time between casts is Time plus
        // Cooldown.
        StartCooldown(Parameters.Cooldown);
        ActiveEnded();
    }
    #endregion
}
