/*
 * Gives a long-running trouble a fixed duration: a use starts the activity timer for activityTime
 * seconds, and on timeout the timer is stopped, reset and the deactivation event raised.
 * Remaining-time ticks feed the activity-progress event.
 */
using UnityEngine;

/// <summary>
/// Представляет собой базовый класс проблемы
/// </summary>
public abstract class HeroTroubleBase : TroubleLongBase {
    /// <summary>
    /// Продолжительность
    /// </summary>
    [SerializeField]
    private float activityTime = 0f;

    /// <summary>
    /// Продолжительность
    /// </summary>
    public float ActivityTime { get { return activityTime; } }

    /// <summary>
    /// Таймер активности проблемы
    /// </summary>
    protected override Timer ActivityTimer {
        get {
            if (activityTimer == null) {
                activityTimer = TimerManager.Instance.GetTimer(gameObject, false);
                activityTimer.OnTimeOutTick += (timer) => {
                    timer.StopTimer();
                    timer.ResetTimer();
                    ActivityEnded();
                };
                activityTimer.OnTimeOutTickRemainingTime += ActivityRemainingTime;
            }
            return activityTimer;
        }
    }

    public override bool TryUse() {
        if (!IsAvailableToUse) {
            return false;
        }
        // Started before base.TryUse counts the use and raises OnTroubleActivated, so listeners
        // run with the timer already going.
        ActivityTimer.StartTimer(activityTime);
        return base.TryUse();
    }
}
