/*
 * Restores the same fraction of both MaxHealth and MaxMana to its owner on each second tick of the
 * inherited timer; on the owner's death it detaches the tick handler and stops the timer.
 */
using UnityEngine;

public class EffectRegeneration : EffectByTimerWithValue, IDisplayedEffect
{
    private GamePerson owner;

    public EffectRegeneration(float duration, float percentPerSecond)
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
        get { return "DisplayedEffect_Regeneration_name"; }
    }

    public override void Start(GamePerson owner)
    {
        // Stored before the tick handler is attached, because IncPoints reads it on every tick.
        this.owner = owner;

        base.Start(owner);

        Timer.OnSecondTick -= IncPoints;
        Timer.OnSecondTick += IncPoints;

        owner.OnDeath -= OwnerKilled;
        owner.OnDeath += OwnerKilled;
    }

    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        return effect;
    }

    private void IncPoints()
    {
        // Each amount is truncated on its own: with value 0.02, MaxHealth 300 gives 6 and MaxMana
        // 90 gives 1, since 1.8 is truncated.
        this.owner.AddHealth((int)(this.owner.MaxHealth * this.value));
        this.owner.AddMana((int)(this.owner.MaxMana * this.value));
    }

    public override void End(GamePerson owner)
    {
        // Unhooked here so a death after the effect ran out doesn't rebuild its timer.
        owner.OnDeath -= OwnerKilled;
        base.End(owner);
    }

    private void OwnerKilled(GamePerson person)
    {
        Timer.OnSecondTick -= IncPoints;
        person.OnDeath -= OwnerKilled;
        StopEffect(Timer);
    }
}
