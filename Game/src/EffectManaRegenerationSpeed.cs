/*
 * Raises mana regeneration by a multiplier while the inherited timer runs, and stops the timer
 * when the owner dies.
 */
using UnityEngine;

public class EffectManaRegenerationSpeed : EffectByTimerWithValue
{
    public EffectManaRegenerationSpeed(float duration, float multiplier)
    {
        this.duration = duration;
        value = multiplier;
    }

    public override float GetManaRegeneration(float baseValue)
    {
        // Only the surplus is returned: base 8 with multiplier 1.25 gives 2, and a multiplier of 1
        // adds nothing.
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
