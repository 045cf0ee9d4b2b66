/*
 * Adds a share of base damage while the inherited timer runs and stops the timer when the owner
 * dies; GetDamage returns baseValue times value, so base 100 with value 0.2 gives 20, and it gives
 * 0 once the timer is not running.
 */
using UnityEngine;

public class EffectIncreaseAttack : EffectByTimerWithValue
{
    public EffectIncreaseAttack(float duration, float percentage)
    {
        this.duration = duration;
        this.value = percentage;
    }

    public override float GetDamage(float baseValue)
    {
        return this.Timer.IsStarted ? baseValue * this.value : 0;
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
