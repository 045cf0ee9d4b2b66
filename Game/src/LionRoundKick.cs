using UnityEngine;

/// <summary>
/// Kick on the second custom cue that hits every enemy within Radius, regardless of facing.
/// </summary>
public class LionRoundKick : AbilityCooldownBase
{
    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type
    {
        get { return AttackTypeEnum.Second; }
    }

    /// <summary>
    /// Возвращает значение, указывающее включена ли способность
    /// </summary>
    public override bool IsActive
    {
        get { return false; }
    }

    /// <summary>
    /// Выполняет команду активации способности, возвращает значение, указывающее прошло ли успешно выполнение команды
    /// </summary>
    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            StartAnimation(Type);
            owner.Animator.OnCustomTwoCall -= ActivateAbility;
            owner.Animator.OnCustomTwoCall += ActivateAbility;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Активацтя способности
    /// </summary>
    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }

        var parameters = Parameters;
        StartCooldown(parameters.Cooldown);

        // Computed once for all targets. E.g. Damage 30 × DamageCoef 2 gives 60 to each.
        float damage = owner.Damage*parameters.DamageCoef;
        var enemies = EnemyManager.Instance.GetEnemiesInRange(owner.Position, parameters.Radius);

        foreach (var enemy in enemies)
        {
            AttackManager.Instance.Hit(owner, enemy, owner.DamageType, damage);
        }
        // Unsubscribed so one Run lands only one kick.
        owner.Animator.OnCustomTwoCall -= ActivateAbility;
        
        base.Run();
    }
}
