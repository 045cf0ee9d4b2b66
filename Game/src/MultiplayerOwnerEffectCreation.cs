/*
 * Sets the static Hero.coolDownCoef, shared by every Hero, to its value when started and back to 1
 * when ended, and shows an icon whose active state follows the inherited timer.
 */
using UnityEngine;

public class MultiplayerOwnerEffectCreation : EffectByTimerWithValue, IDisplayedEffect
{
    public MultiplayerOwnerEffectCreation(float duration, float coef)
    {
        this.duration = duration;
        this.value = coef;
    }

    public string EffectIconName
    {
        get { return "effect_icon_ability_creation"; }
    }

    public bool EffectIsActive
    {
        get { return Timer.IsStarted; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_MultiplayerCreation_Owner_name".Localized(); }
    }

    public override void Start(GamePerson owner)
    {
        base.Start(owner);
        Hero.coolDownCoef = value;
    }

    public override void End(GamePerson owner)
    {
        base.End(owner);
        Hero.coolDownCoef = 1;
    }
}
