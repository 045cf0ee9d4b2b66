/*
 * A timed move-speed bonus that ends early if its owner dies. It starts like any EffectByTimer and
 * adds a death handler that stops the timer and raises removal.
 */
using UnityEngine;

public class EffectAcceleration : EffectByTimerWithValue
{
    public EffectAcceleration(float duration, float percentage)
    {
        this.duration = duration;
        this.value = percentage;
    }

    public override float GetMoveSpeed(float baseValue)
    {
        // While the timer runs the bonus is baseValue*value truncated to an int; example: base 5
        // and value 0.5 give 2, so the container reports 7. Once stopped it falls back to the base
        // delta of 0.
        return Timer.IsStarted ? (int)(baseValue*value) : base.GetMoveSpeed(baseValue);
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
