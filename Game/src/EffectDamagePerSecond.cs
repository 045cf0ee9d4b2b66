/*
 * Deals damage over time to the owner on behalf of an aggressor. Start hooks the timer's
 * per-second tick to SetDamage and the owner's death to OwnerKilled. Each tick routes one share of
 * the total damage through AttackManager.Hit with the stored properties. It also reports an icon
 * and a name key through IDisplayedEffect.
 */
using System;
using UnityEngine;
using System.Collections;

public class EffectDamagePerSecond : EffectByTimerWithValue, IDisplayedEffect
{
    public EffectDamagePerSecond(float duration, float fullDamage, GamePerson agressor, Hashtable properties, DamageTypeEnum damageType)
    {
        this.duration = duration;
        this.damageType = damageType;
        this.agressor = agressor;
        this.properties = properties;
        // Hashtable.Add throws when a key already exists, so the table passed in must not hold
        // these keys yet; the keys are added to the caller's own table.
        this.properties.Add("forced", true);
        this.properties.Add("passive", true);
        value = fullDamage;
    }
    
    DamageTypeEnum damageType;
    GamePerson agressor;
    private GamePerson owner;
    private Hashtable properties;
    
    #region IDisplayedEffect members

    public string EffectIconName
    {
        get { return "effect_icon_damage_per_second"; }
    }

    public bool EffectIsActive { get { return true; } }

    public string EffectName { get { return "DisplayedEffect_DamagePerSecond_name"; } }

    #endregion

    public override void Start(GamePerson owner)
    {
        // Stored before the timer starts, so SetDamage has a target.
        this.owner = owner;
        base.Start(owner);
        Timer.OnSecondTick -= SetDamage;
        Timer.OnSecondTick += SetDamage;
        owner.OnDeath -= OwnerKilled;
        owner.OnDeath += OwnerKilled;
    }

    /// <summary>
    /// Unlike the base rule, the aggressor must match too, so equal damage effects from two
    /// different aggressors tick side by side.
    /// </summary>
    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        if (effect.GetType().Equals(GetType()))
            if (((EffectDamagePerSecond)effect).duration == duration &&
                ((EffectDamagePerSecond)effect).value == value &&
                ((EffectDamagePerSecond)effect).agressor == agressor)
            {
                Timer.StartTimer(duration);
                return null;
            }
        return effect;
    }

    private void SetDamage()
    {
        // Each tick deals value/duration; example: 100 total over 5 seconds gives 20 per tick.
        AttackManager.Instance.Hit(agressor, owner, damageType, value/duration, null, null, properties);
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
        // StopEffect detaches only the timeout and progress handlers, so the second-tick handler
        // is removed here.
        Timer.OnSecondTick -= SetDamage;
        StopEffect(Timer);
    }
}
