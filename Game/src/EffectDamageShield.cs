/*
 * A timed shield that soaks a fixed amount of incoming damage and ends early if its owner dies.
 * value keeps the full capacity, while antiDamageCount tracks what is left.
 */
using UnityEngine;

public class EffectDamageShield : EffectByTimerWithValue
{
    public EffectDamageShield(float duration, int capacity)
    {
        this.duration = duration;
        antiDamageCount = this.value = capacity;
    }

    private float antiDamageCount;

    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        // The base merge rule applies unchanged; when it absorbs the new shield, the remaining
        // capacity refills to full and the timer restarts.
        effect = base.ContainerWillBeChanged(effect);
        if (effect == null)
            antiDamageCount = value;
        return effect;
    }

    public override DamageInfo Hit(DamageInfo hitInfo)
    {
        if (Timer.IsStarted)
            if (antiDamageCount > 0)
            {
                var amount = hitInfo.Amount;
                // Example: capacity 50 and a hit of 30 let 0 through and leave 20; a second hit of
                // 30 lets 10 through and leaves 0, after which hits pass unchanged.
                var result = new DamageInfo(Mathf.Max(0, amount - antiDamageCount), hitInfo);
                antiDamageCount = Mathf.Max(0, antiDamageCount - amount);
                return result;
            }
        return hitInfo;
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
