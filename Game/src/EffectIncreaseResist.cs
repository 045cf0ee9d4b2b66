/*
 * Raises physical and magic resistance by the same share while the inherited timer runs, lists
 * itself as a displayed effect, and stops the timer if the owner dies.
 */
using UnityEngine;

public class EffectIncreaseResist : EffectByTimerWithValue , IDisplayedEffect
{
    public EffectIncreaseResist(float duration, float percentage)
    {
        this.duration = duration;
        this.value = percentage; 
    }

    public string EffectIconName
    {
        get { return "effect_icon_resist"; }
    }

    public bool EffectIsActive
    {
        get { return true; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_IncreaseResist_name"; }
    }

    /// <summary>
    /// Returns baseValue times value, so base 40 with value 0.25 gives 10; GetMagicResist uses the
    /// same formula, and both give 0 when the timer is not running.
    /// </summary>
    public override float GetPhysicsResist(float baseValue)
    {
        return this.Timer.IsStarted ? baseValue * this.value : 0;
    }

    public override float GetMagicResist(float baseValue)
    {
        return this.Timer.IsStarted ? baseValue * this.value : 0;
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
