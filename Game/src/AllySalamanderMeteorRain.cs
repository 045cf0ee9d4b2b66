/*
 * Active ability that stores the owner's position when Run succeeds. On the next third custom
 * animation event it spawns a pooled meteor effect half a unit above that point and activates it.
 */
using System;
using UnityEngine;

public class AllySalamanderMeteorRain : AllyAbilityBase
{
    [SerializeField]
    private MeteorRainGamePlayEffect meteorsTempalte;

    private Vector3? targetPoint;

    public override AttackTypeEnum Type { get { return AttackTypeEnum.Third; } }

    public override bool IsActive { get { return false; } }

    public override bool Run()
    {
        if (!CanActive || owner.IsDeath)
        {
            return false;
        }
        targetPoint = owner.Position;
        StartAnimation(Type);

        owner.Animator.OnCustomThreeCall -= ActivateAbility;
        owner.Animator.OnCustomThreeCall += ActivateAbility;
        return true;
    }

    public override void Stop()
    {
    }

    private void ActivateAbility()
    {
        // With no stored point the event is ignored and the subscription is kept.
        if (owner == null || owner.IsDeath || !targetPoint.HasValue)
        {
            return;
        }
        owner.Animator.OnCustomThreeCall -= ActivateAbility;
        var meteors = ObjectPoolController.Instantiate(meteorsTempalte.gameObject, targetPoint.Value + Vector3.up * 0.5f, Quaternion.identity).GetComponent<MeteorRainGamePlayEffect>();
        meteors.ActivateEffect();
        // Cleared so that a later event without a new Run does nothing.
        targetPoint = null;
    }
}
