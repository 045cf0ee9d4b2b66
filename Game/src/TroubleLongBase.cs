using UnityEngine;

/// <summary>
/// Описывает проблему с активностью
/// </summary>
public abstract class TroubleLongBase : TroubleBase {
    /// <summary>
    /// Событие на деактивацию проблемы
    /// </summary>
    public event System.Action<TroubleLongBase> OnTroubleDeactivated = null;
    /// <summary>
    /// Событие на изменение процесса активности проблемы
    /// </summary>
    public event System.Action<float> OnTroubleActivityProgressChange = null;

    /// <summary>
    /// Таймер активности
    /// </summary>
    protected Timer activityTimer = null;

    /// <summary>
    /// Доступна ли проблема для использования
    /// </summary>
    public override bool IsAvailableToUse {
        // No new use is allowed while the activity timer runs, so an active trouble cannot be
        // restarted or stacked onto itself.
        get {
            return base.IsAvailableToUse && !ActivityTimer.IsStarted;
        }
    }

    /// <summary>
    /// Таймер активности проблемы
    /// </summary>
    protected abstract Timer ActivityTimer { get; }

    /// <summary>
    /// Активна ли проблема
    /// </summary>
    public override bool IsActive {
        // Activity follows the timer, and reading it creates the timer if it does not exist yet.
        get {
            return ActivityTimer.IsStarted;
        }
    }

    /// <summary>
    /// Остановка действия проблему
    /// </summary>
    public virtual void Stop() {
        // Uses the field rather than the property, so stopping never creates a timer.
        // ActivityEnded is raised even when nothing was running.
        if (activityTimer != null) {
            activityTimer.StopTimer();
            activityTimer.ResetTimer();
        }
        ActivityEnded();
    }


    /// <summary>
    /// Вызов деактивации проблемы
    /// </summary>
    protected void ActivityEnded() {
        if (OnTroubleDeactivated != null) {
            OnTroubleDeactivated(this);
        }
    }

    /// <summary>
    /// Вызов изменения, состояния таймера активности
    /// </summary>
    /// <param name="time">Оставшееся время</param>
    protected void ActivityRemainingTime(float time) {
        if (OnTroubleActivityProgressChange != null) {
            OnTroubleActivityProgressChange(time);
        }
    }
}
