/*
 * Enemy that periodically heals nearby allies. When the cooldown times out, StartAbility stops the
 * enemy and plays the First attack animation. The animator's OnCustomOneCall then runs
 * ActivateAbility, which heals the other living enemies within restoreHealthRange and restarts the
 * cooldown. With an interval of zero or less, the cycle never starts.
 */
using UnityEngine;

public class Ork : Enemy
{
    #region Properties

    public override string Type { get { return EnemyType.Ork.ToString(); } }

    #endregion
        
    #region Fields

    protected Timer cooldownAbility;
    [SerializeField]
    protected float restoreHealthRange = 5;
    [SerializeField]
    protected float restoreHealtCoef = 0.1f;
    [SerializeField]
    protected float restoreHealtInterval = 10;
    #endregion

    public Timer CooldownAbility
    {
        get { return cooldownAbility ?? (cooldownAbility = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject, false)); }
    }

    protected bool CanActivateAbility
    {
        // The ability is available only while the cooldown timer is not started.
        get { return !CooldownAbility.IsStarted; }
    }
    
    protected override void Spawn()
    {
        base.Spawn();

        Animator.OnCustomOneCall -= ActivateAbility;
        Animator.OnCustomOneCall += ActivateAbility;

        CooldownAbility.OnTimeOutTick -= StartAbility;
        CooldownAbility.OnTimeOutTick += StartAbility;

        if (restoreHealtInterval > 0)
            CooldownAbility.StartTimer(restoreHealtInterval);
    }

    private void ActivateAbility()
    {
        var ghosts = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(Position, restoreHealthRange);

        foreach (var g in ghosts)
        {
            if (!g.IsDeath && !g.Equals(this))
            {
                // Heals a fraction of the ally's maximum health, truncated to an int: a
                // coefficient of 0.1 with MaxHealth 205 gives 20.
                g.AddHealth((int)(restoreHealtCoef * g.MaxHealth));
                SingletonMonoBehaviour<GamePlayEffectsManager>.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.HpPotion, g.infoBarPivot);
            }
        }

        // The cooldown restarts even when no ally was in range.
        CooldownAbility.StartTimer(restoreHealtInterval);
    }

    private void StartAbility(Timer timer)
    {
        CooldownAbility.StopTimer();
        StopMovement();
        this.Animator.Attack(AttackTypeEnum.First);
    }

    protected override void Death()
    {
        CooldownAbility.OnTimeOutTick -= StartAbility;
        Animator.OnCustomOneCall -= ActivateAbility;
        base.Death();
    }

    protected override void OnDestroy()
    {
        CooldownAbility.OnTimeOutTick -= StartAbility;
        Animator.OnCustomOneCall -= ActivateAbility;
        base.OnDestroy();
    }
}
