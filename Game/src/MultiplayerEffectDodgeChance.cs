/*
 * While the timer runs, GetDodgeChance returns the stored coefficient itself and ignores
 * baseValue, so 0.3 gives 0.3 for any base.
 */
using UnityEngine;

public class MultiplayerEffectDodgeChance : EffectByTimerWithValue
{
    public MultiplayerEffectDodgeChance(float duration, float coef)
    {
        this.duration = duration;
        this.value = coef;
    }

    public override float GetDodgeChance(float baseValue)
    {
        return Timer.IsStarted ? value : 0;
    }
}
