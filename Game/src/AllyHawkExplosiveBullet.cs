/*
 * Active ability that spawns a pooled bullet at the shot pivot when the owner's first custom
 * animation event fires after Run. The bullet is aimed at the owner's last target.
 */
using UnityEngine;

public class AllyHawkExplosiveBullet : AllyAbilityBase
{
    [SerializeField]
    private ShotObject bulletTemplate;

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
        // Returns false without playing the animation if the owner's last target is not valid.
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
        var bullet = ObjectPoolController.Instantiate(bulletTemplate.gameObject).GetComponent<ShotObject>();
        bullet.Position = owner.ShotPivot.position;
        // Aims at the owner's LastTarget as it is when the event fires.
        bullet.Init(owner.LastTarget);
        bullet.StartFlight();
    }
}
