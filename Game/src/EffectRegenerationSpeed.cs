/*
 * Scales both health and mana regeneration by one multiplier while the inherited timer runs, and
 * stops the timer when the owner dies.
 */
using UnityEngine;

public class EffectRegenerationSpeed : EffectByTimerWithValue
{
    public EffectRegenerationSpeed(float duration, float multiplier)
    {
        this.duration = duration;
        value = multiplier;
    }

    public override float GetManaRegeneration(float baseValue)
    {
        // Both getters return base times (value - 1): base 6 with multiplier 1.5 adds 3, and they
        // add nothing while the timer is stopped.
        return Timer.IsStarted ? baseValue * (value - 1) : 0;
    }

    public override float GetHealthRegeneration(float baseValue)
    {
        return Timer.IsStarted ? baseValue * (value - 1) : 0;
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
