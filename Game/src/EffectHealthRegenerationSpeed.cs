/*
 * Raises health regeneration by a multiplier while the inherited timer runs, and stops the timer
 * if the owner dies.
 */
using UnityEngine;

public class EffectHealthRegenerationSpeed : EffectByTimerWithValue
{
    public EffectHealthRegenerationSpeed(float duration, float multiplier)
    {
        this.duration = duration;
        value = multiplier;
    }

    public override float GetHealthRegeneration(float baseValue)
    {
        // Returns only the extra part: base 10 with multiplier 1.5 gives 5, a multiplier of 1
        // gives 0, and one below 1 gives a negative amount.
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
