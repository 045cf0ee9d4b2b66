/*
 * Makes an instant blast around the hero. Run plays the Second animation, subscribes to
 * OnCustomTwoCall and sets the state to Activating. When the event fires, ActivateAbility starts
 * the cooldown and hits every enemy within Parameters.Radius once, then calls the base Run.
 */
using System;
using UnityEngine;

public class SalamanderExplosion : AbilityCooldownBase
{
    #region Interface properties

    public override AttackTypeEnum Type     { get { return AttackTypeEnum.Second; } }
    public override bool IsActive           { get { return false; } }

    #endregion
    #region Instance methods

    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            StartAnimation(Type);
            owner.Animator.OnCustomTwoCall -= ActivateAbility;
            owner.Animator.OnCustomTwoCall += ActivateAbility;

            state = AbilityState.Activating;

            return true;
        }

        return false;
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
            return;
        
        // Unsubscribing here stops a later animation event from triggering the blast again.
        owner.Animator.OnCustomTwoCall -= ActivateAbility;

        var parameters  = Parameters; 
        StartCooldown(parameters.Cooldown);

        // Damage is computed once for all targets; owner damage 40 with DamageCoef 1.5 gives 60
        // per enemy.
        var damage  = owner.Damage * parameters.DamageCoef;
        var enemies = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, parameters.Radius);

        foreach (var enemy in enemies)
        {
            SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, damage);
        }

        base.Run();
    }
    #endregion
}
