/*
 * Active ability: on the owner's first custom animation event after Run, it launches a pooled
 * fireball at the target captured during Run. The Damage carries TargetDamageCoef times the
 * owner's damage. It also carries a splash callback that hits every other enemy within
 * Parameters.Radius of the struck target for AroundDamageCoef times the owner's damage.
 */
using UnityEngine;

public class AllySalamanderFireball : AllyAbilityBase
{
    [SerializeField]
    private ShotObject fireBallTemplate;

    private GamePerson currentTarget;

    public override AttackTypeEnum Type { get { return AttackTypeEnum.First; } }

    public override bool IsActive { get { return false; } }

    public override bool Run()
    {
        if (!CanActive || owner.IsDeath)
        {
            return false;
        }
        currentTarget = owner.LastTarget;
        if (!owner.IsValidLastTarget)
        {
            return false;
        }
        StartAnimation(Type);
        owner.Animator.OnCustomOneCall -= ActivateAbility;
        owner.Animator.OnCustomOneCall += ActivateAbility;
        return true;
    }

    public override void Stop()
    {
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }
        owner.Animator.OnCustomOneCall -= ActivateAbility;
        var currentParameters = Parameters;

        // The lambda captures currentParameters and reads Radius and AroundDamageCoef when the
        // callback runs; the same callback fills both callback slots of Damage.
        DamageCallback splashCallback = (damageInfo, actualDamageAmount) =>
            {
                var mainTarget = damageInfo.Target.GetComponent<GamePerson>();
                var aroundEnemies = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(mainTarget.Position, currentParameters.Radius);
                // The main target is removed so it takes no splash damage on top of the direct
                // hit.
                aroundEnemies.Remove(mainTarget);
                foreach (var enemy in aroundEnemies)
                {
                    SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, (owner.Damage * currentParameters.AroundDamageCoef), null, null);
                }
            };

        var fireball = ObjectPoolController.Instantiate(fireBallTemplate.gameObject).GetComponent<ShotObject>();
        
        fireball.Position = owner.ShotPivot.position;
        // With an owner Damage of 50, TargetDamageCoef 2 and AroundDamageCoef 0.5, the target
        // takes 100 and each neighbour 25.
        var damage = new Damage(owner, currentTarget, owner.DamageType, (owner.Damage * currentParameters.TargetDamageCoef), splashCallback, splashCallback);
        fireball.Init(damage);
        fireball.StartFlight();
    }
}
