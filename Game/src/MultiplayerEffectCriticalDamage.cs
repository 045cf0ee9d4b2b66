/*
 * While the inherited timer runs, scales critical chance by value and critical damage chance by a
 * separate factor, so base 0.1 with factor 1.5 gives 0.15; both give 0 when the timer is stopped.
 */
using UnityEngine;

public class MultiplayerEffectCriticalDamage : EffectByTimerWithValue
{
    [SerializeField]
    private float critDamageChance;

    public MultiplayerEffectCriticalDamage(float duration, float critChance, float critDamageChance)
    {
        this.duration = duration;
        this.critDamageChance = critDamageChance;
        this.value = critChance;
    }

    public override float GetCriticalChance(float baseValue)
    {
        return Timer.IsStarted ? baseValue * value : 0;
    }

    public override float GetCriticalDamageChance(float baseValue)
    {
        return Timer.IsStarted ? baseValue * critDamageChance : 0;
    }
}
