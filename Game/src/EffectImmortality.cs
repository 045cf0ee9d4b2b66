/*
 * Marks its owner as immortal while the inherited timer runs, shows a shield icon as a displayed
 * effect, and stops the timer if the owner dies.
 */
using UnityEngine;

public class EffectImmortality : EffectByTimer, IDisplayedEffect
{
    public EffectImmortality(float duration)
    {
        this.duration = duration;
    }

    public string EffectIconName
    {
        get { return "effect_icon_shield_immortality"; }
    }

    public bool EffectIsActive
    {
        get { return true; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_Immortality_name"; }
    }

    public override bool IsImmortal
    {
        get
        {
            return Timer.IsStarted;
        }
    }

    public override void Start(GamePerson owner)
    {
        base.Start(owner);

        // Removing before adding leaves at most one death handler, even if Start is called twice.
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
