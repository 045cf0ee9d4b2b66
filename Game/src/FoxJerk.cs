/*
 * Frontal strike. Run starts the first attack animation, and its first custom event hits every
 * enemy in a rectangle ahead of the hero for owner damage times DamageCoef, then starts the
 * cooldown.
 */
using UnityEngine;

public class FoxJerk : AbilityCooldownBase
{
    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type
    {
        get { return AttackTypeEnum.First; }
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
            owner.Animator.OnCustomOneCall -= ActivateAbility;
            owner.Animator.OnCustomOneCall += ActivateAbility;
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
        owner.Animator.OnCustomOneCall -= ActivateAbility;

        var parameters = Parameters;
        StartCooldown(parameters.Cooldown);
        
        float damage = owner.Damage * parameters.DamageCoef;
        // The 1.5× circle only gathers candidates; InTheOffensiveZone then keeps the ones inside
        // the frontal rectangle.
        var enemies = EnemyManager.Instance.GetEnemiesInRange(
            owner.Position, parameters.Radius * 1.5f);

        foreach (var enemy in enemies)
        {
            if (InTheOffensiveZone(enemy.Position, owner, Parameters.Radius))
            {
                AttackManager.Instance.Hit(owner, enemy, owner.DamageType, damage);
            }
        }

        base.Run();
    }

    /// <summary>
    /// Splits the offset to the enemy into a forward part (distance × cos) and a sideways part
    /// (distance × sin). The forward part must be in [0, radius) and the sideways part under 4. For
    /// example, with radius 4, an enemy 3 away at 30° gives forward 2.6 and sideways 1.5, so it is
    /// hit; at 120° the forward part is negative, so it is missed.
    /// </summary>
    private bool InTheOffensiveZone(Vector3 enemyPos, CachedMonoBehaviour from, float radius)
    {
        var angle = Vector3.Angle(enemyPos - from.Position, from.CachedTransform.forward) * Mathf.PI / 180;
        var distance = Vector3.Distance(enemyPos, from.Position);
        var tempDist = distance * Mathf.Cos(angle);
        var tempHeight = distance * Mathf.Sin(angle);
        return tempDist < radius && tempDist >= 0 && tempHeight < 4 && tempHeight >= -4;
    }
}
