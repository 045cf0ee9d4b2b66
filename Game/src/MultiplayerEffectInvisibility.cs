/*
 * Reports its owner as invisible exactly while the inherited timer runs, and changes nothing else.
 */
using UnityEngine;

public class MultiplayerEffectInvisibility : EffectByTimer
{
    [SerializeField]
    private float critDamageChance;

    public MultiplayerEffectInvisibility(float duration)
    {
        this.duration = duration;
    }

    public override bool IsInvisible
    {
        get
        {
            return Timer.IsStarted;
        }
    }
}
