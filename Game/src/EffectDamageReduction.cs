/*
 * A timed cut to the owner's damage stat that also ends when the owner dies, shown in the effect
 * list through IDisplayedEffect.
 */
using UnityEngine;

public class EffectDamageReduction : EffectByTimerWithValue , IDisplayedEffect
{

    public EffectDamageReduction(float duration, float percentage)
    {
        this.duration = duration;
        this.value = percentage;
    }

    #region IDisplayedEffect members

    public string EffectIconName
    {
        get { return "EffectDamageReduction"; }
    }

    public bool EffectIsActive { get { return true; } }

    public string EffectName { get { return "DisplayedEffect_DamageReduction_name"; } }

    #endregion

    public override float GetDamage(float baseValue)
    {
        // Example: base damage 100 and value 0.3 give -30, so the container reports 70; after the
        // timer stops the effect adds nothing.
        return Timer.IsStarted ? -baseValue * value : 0;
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
