/*
 * Restores a fraction of MaxMana to its owner on each second tick of the inherited timer, and
 * stops early when the owner dies.
 */
using UnityEngine;

public class EffectManaRegeneration : EffectByTimerWithValue, IDisplayedEffect
{
	private GamePerson owner;

    public EffectManaRegeneration(float duration, float percentPerSecond)
	{
		this.duration = duration;
		this.value = percentPerSecond;
	}

    public string EffectIconName
    {
        get { return "effect_icon_mana_regeneration"; }
    }

    public bool EffectIsActive
    {
        get { return true; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_ManaRegeneration_name"; }
    }

	public override void Start (GamePerson owner)
	{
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
		// The amount is truncated to int: MaxMana 120 with value 0.05 gives 6, while any value
		// below 1/MaxMana gives 0.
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
		// The tick handler is detached before the stop, so no further mana is added after the
		// death.
		Timer.OnSecondTick -= IncPoints;
		person.OnDeath -= OwnerKilled;
		StopEffect(Timer);
	}
}
