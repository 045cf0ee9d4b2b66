/*
 * Lowers move speed by a share of base speed while the inherited timer runs, and shows an icon
 * tied to the same timer; speedCoef 0.2 on base 5 gives -1.
 */
using UnityEngine;

public class MultiplayerOwnerEffectIgnoring : EffectByTimerWithValue, IDisplayedEffect
{
    public MultiplayerOwnerEffectIgnoring(float duration, float speedCoef)
    {
        this.duration = duration;
        this.value = speedCoef;
    }

    public string EffectIconName
    {
        get { return "effect_icon_ability_ignoring"; }
    }

    public bool EffectIsActive
    {
        get { return Timer.IsStarted; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_MultiplayerIgnoting_Owner_name".Localized(); }
    }

    public override float GetMoveSpeed(float baseValue)
    {
        return Timer.IsStarted ? -baseValue * this.value : 0;
    }
}
