/*
 * Enemy whose attacks may stun: each locally started attack rolls stunChance, and any damage
 * computed afterwards carries a stun effect of stunDuration seconds.
 */
using System;
using UnityEngine;

public class Yeti : Enemy
{
    #region Properties

    public override string Type { get { return EnemyType.Yeti.ToString(); } }

    #endregion

    #region Fields

    [SerializeField]
    private float stunChance;
    [SerializeField]
    private float stunDuration;

    bool isStunAttack;

    #endregion


    protected override bool AttackProcessing(GamePerson attackPerson)
    {
        if (ManualLockAttack)
            return false;
        
        // Turns toward the target before checking CanAttack, so it faces the target even when the
        // attack is refused.
        var direction = attackPerson.Position - Position;
        direction.y = 0;
        Rotation = Quaternion.LookRotation(direction);

        if (CanAttack)
        {
            LastTarget = attackPerson;
            if (IsValidLastTarget && IsClientControlled)
            {
                // For example, a stunChance of 0.25 makes roughly a quarter of attacks stunning;
                // the roll holds until the next attack.
                isStunAttack = UnityEngine.Random.Range(0f, 1f) < stunChance;
                Animator.Attack();
                TurnOffAttack();
                AttackAnimationStarted(AttackTypeEnum.Default);
            }
            return true;
        }
        return false;
    }

    protected override Damage InflictDamage(GamePerson target)
    {
        var damage = base.InflictDamage(target);
        // Melee hits and projectiles both take their damage from here, so both carry the stun when
        // the roll succeeded.
        if (isStunAttack)
            damage.Effects.Add(new EffectStun(stunDuration));

        return damage;
    }
}
