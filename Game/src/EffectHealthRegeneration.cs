/*
 * Heals its owner on every second tick of the inherited timer by a fraction of MaxHealth until the
 * effect ends, and stops itself early if the owner dies. Start keeps the owner for the tick
 * handler and removes each handler before adding it, so calling Start again never doubles the
 * healing.
 */
using UnityEngine;

public class EffectHealthRegeneration : EffectByTimerWithValue , IDisplayedEffect
{
    private GamePerson owner;

    public EffectHealthRegeneration(float duration, float percentPerSecond)
    {
        this.duration = duration;
        this.value = percentPerSecond;
    }

    public string EffectIconName 
    {
        get { return "effect_icon_regeneration"; }
    }

    public bool EffectIsActive
    {
        get { return true; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_HealthRegeneration_name"; }
    }

    public override void Start(GamePerson owner)
    {
        this.owner = owner;
        owner.OnDeath -= OwnerKilled;
        owner.OnDeath += OwnerKilled;

        base.Start(owner);

        Timer.OnSecondTick -= IncPoints;
        Timer.OnSecondTick += IncPoints;
    }

    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        return effect;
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
        Timer.OnSecondTick -= IncPoints;
        StopEffect(Timer);
    }

    private void IncPoints()
    {
        // Truncated to int on each tick: MaxHealth 250 with value 0.02 heals 5, but value 0.003
        // gives 0.75 and heals nothing.
        this.owner.AddHealth((int)(this.owner.MaxHealth * this.value));
    }
}
