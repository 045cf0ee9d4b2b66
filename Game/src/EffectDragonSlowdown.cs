/*
 * A timed slow to attack speed and move speed with separate fractions, ended early by the owner's
 * death.
 */
using UnityEngine;

public class EffectDragonSlowdown : EffectByTimer
{
    private float attackSpeedSlowdown;

    private float movementSlowdown;

    public EffectDragonSlowdown(float duration, float attack, float movement)
    {
        this.duration = duration;
        attackSpeedSlowdown = attack;
        movementSlowdown = movement;
    }
    
    public override float GetAttackSpeed(float baseValue)
    {
        // The product is truncated before it is negated; example: attack speed 10 and fraction
        // 0.35 give -3, so the container reports 7.
        return Timer.IsStarted ? -(int)(baseValue*attackSpeedSlowdown) : 0;
    }

    public override float GetMoveSpeed(float baseValue)
    {
        return Timer.IsStarted ? -(int)(baseValue * movementSlowdown) : 0;
    }

    public override void Start(GamePerson owner)
    {
        base.Start(owner);
        owner.OnDeath -= OwnerKilled;
        owner.OnDeath += OwnerKilled;
    }

    public override void End(GamePerson owner)
    {
        // Unhooked here so a death after the effect ran out doesn't rebuild its timer.
        owner.OnDeath -= OwnerKilled;
        base.End(owner);
    }

    private void OwnerKilled(GamePerson person)
    {
        person.OnDeath -= OwnerKilled;
        StopEffect(Timer);
    }
}
