/*
 * Returns base times (1 - 1/value) while the timer runs: value 2 on base 6 gives 3, and values
 * below 1 give negative results.
 */
using UnityEngine;

public class MultiplayerEffectMoveSpeedCoef : EffectByTimerWithValue
{
    public MultiplayerEffectMoveSpeedCoef(float duration, float coef)
    {
        this.duration = duration;
        this.value = coef;
    }

    public override float GetMoveSpeed(float baseValue)
    {
        return Timer.IsStarted ? baseValue * (1 - 1 / value) : 0;
    }
}
