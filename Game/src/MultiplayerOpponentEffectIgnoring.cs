/*
 * Shows an icon and reports its owner as invisible for as long as the inherited timer runs;
 * EffectIsActive follows the same timer, so the icon is marked inactive once the timer stops.
 */
using UnityEngine;

public class MultiplayerOpponentEffectIgnoring : EffectByTimerWithValue, IDisplayedEffect
{
    public MultiplayerOpponentEffectIgnoring(float duration)
    {
        this.duration = duration;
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
        get { return "DisplayedEffect_MultiplayerIgnoting_Opponent_name".Localized(); }
    }

    public override bool IsInvisible
    {
        get
        {
            return Timer.IsStarted ? true : false;
        }
    }
}
