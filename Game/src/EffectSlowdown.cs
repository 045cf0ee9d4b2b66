/*
 * Slows movement by a share of base speed while the inherited timer runs, and stops the timer if
 * the owner dies.
 */
using UnityEngine;

public class EffectSlowdown : EffectByTimerWithValue
{
    public EffectSlowdown(float duration, float percentage)
    {
        this.duration = duration;
        this.value = percentage;
    }

    public override float GetMoveSpeed(float baseValue)
    {
        // The result is negative: base 4 with value 0.25 gives -1, and value 1 gives -4, the full
        // base.
        return Timer.IsStarted ? -(baseValue * value) : 0;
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
