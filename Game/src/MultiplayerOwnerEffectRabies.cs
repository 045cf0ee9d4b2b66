/*
 * An effect for display only: a localized name and an icon, always reported active, and null
 * returned from ContainerWillBeChanged for an incoming effect of exactly this type.
 */
using UnityEngine;

public class MultiplayerOwnerEffectRabies : EffectByTimer, IDisplayedEffect
{
    public MultiplayerOwnerEffectRabies(float duration)
    {
        this.duration = duration;
    }

    public string EffectIconName
    {
        get { return "effect_icon_ability_rabies"; }
    }

    public bool EffectIsActive
    {
        get { return true; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_MultiplayerRabies_Owner_name".Localized(); }
    }

    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        return effect.GetType().Equals(GetType()) ? null : effect;
    }
}
