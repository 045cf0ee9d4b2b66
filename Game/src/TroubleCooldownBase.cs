using UnityEngine;

/// <summary>
/// Представляет собой базовый класс проблемы с перезарядкой
/// </summary>
public abstract class TroubleCooldownBase : TroubleBase {
    /// <summary>
    /// Событие на окончание перезарядки
    /// </summary>
    public event System.Action<TroubleCooldownBase> OnTroubleCooldownEnded = null;
    /// <summary>
    /// Событие на изменение состояния перезарядки
    /// </summary>
    public event System.Action<float> OnTroubleCooldownProgressChange = null;

    /// <summary>
    /// Таймер перезарядки
    /// </summary>
    protected Timer cooldownTimer = null;

    /// <summary>
    /// Доступна ли проблема для использования
    /// </summary>
    public override bool IsAvailableToUse {
        // Reading CooldownTimer creates the timer on the first check. A use is blocked by the use
        // limit and also while the cooldown runs.
        get {
            return base.IsAvailableToUse && !CooldownTimer.IsStarted;
        }
    }

    /// <summary>
    /// Таймер перезарядки
    /// </summary>
    protected abstract Timer CooldownTimer { get; }

    /// <summary>
    /// Вызов окончания перезарядки
    /// </summary>
    protected void CooldownEnded() {
        if (OnTroubleCooldownEnded != null) {
            OnTroubleCooldownEnded(this);
        }
    }

    /// <summary>
    /// Вызов изменения процесса перезарядки
    /// </summary>
    /// <param name="progress">Прогресс от 1 до 0</param>
    protected void CooldownProgress(float progress) {
        // Forwards timer progress unchanged. Its documented range is from 1 down to 0.
        if (OnTroubleCooldownProgressChange != null) {
            OnTroubleCooldownProgressChange(progress);
        }
    }
}
