/*
 * Chain lightning. The third custom animation event strikes enemies within Radius of the hero
 * EnemyCount times in total, then starts the cooldown.
 */
using UnityEngine;

public class FoxLightningStrike : AbilityCooldownBase
{
    [SerializeField] private GamePlayEffect hitEffectTemplate;

    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type
    {
        get { return AttackTypeEnum.Third; }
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
            owner.Animator.OnCustomThreeCall -= ActivateAbility;
            owner.Animator.OnCustomThreeCall += ActivateAbility;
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
        owner.Animator.OnCustomThreeCall -= ActivateAbility;

        var parameters = Parameters;
        StartCooldown(parameters.Cooldown);

        var enemies = EnemyManager.Instance.GetEnemiesInRange(owner.Position, parameters.Radius);
        if (enemies.Count > 0)
        {
            // A lone enemy takes all EnemyCount strikes at once, as one hit.
            if (enemies.Count == 1)
            {
                AttackManager.Instance.Hit(owner, enemies[0], owner.DamageType,
                    owner.Damage * parameters.DamageCoef * parameters.EnemyCount);
            }
            else
            {
                // Walks the list back and forth, reversing at either end, so the EnemyCount
                // strikes spread over the enemies. For example, 3 enemies with EnemyCount 5 hit
                // indices 0, 1, 2, 1, 0.
                var i = 0;
                var index = 0;
                var sign = 1;

                while (i < parameters.EnemyCount)
                {
                    i++;
                    AttackManager.Instance.Hit(owner, enemies[index], owner.DamageType, owner.Damage * parameters.DamageCoef);
                    PlayEffect(enemies[index]);

                    index += sign;
                    // On stepping past an end, the step is undone, the direction flipped and a
                    // step taken the other way, so the end enemy is not struck twice in a row.
                    if (index == enemies.Count || index < 0)
                    {
                        index -= sign;
                        sign *= -1;
                        index += sign;
                    }
                }
            }
        }
        base.Run();
    }

    private void PlayEffect(GamePerson target)
    {
        var effect = ObjectPoolController.Instantiate(
            hitEffectTemplate.gameObject, target.titleBarPivot.position, Quaternion.identity)
            .GetComponent<GamePlayEffect>();
        // Parenting the effect to the pivot makes it follow the enemy.
        effect.transform.parent = target.titleBarPivot;
        effect.Play();
    }
}
