using UnityEngine;

/// <summary>
/// Базовый класс для проблемы, которая кулдаунится от волны
/// </summary>
public abstract class WaveTroubleBase : TroubleCooldownBase {
    /// <summary>
    /// Время подзарядки
    /// </summary>
    [SerializeField]
    private float rechargeTime = 0f;
	
    /// <summary>
    /// Время подзарядки
    /// </summary>
    public float RechargeTime { get { return rechargeTime; } }

    /// <summary>
    /// Таймер перезарядки
    /// </summary>
    protected override Timer CooldownTimer {
        // Created once per instance. For these troubles IsActive is always true, so the cooldown
        // only gates availability, not the effect.
        get {
            if (cooldownTimer == null) {
                cooldownTimer = TimerManager.Instance.GetTimer(gameObject, false);
                cooldownTimer.OnTimeOutTick += (timer) => {
                    timer.StopTimer();
                    timer.ResetTimeOut();
                    CooldownEnded();
                };
                cooldownTimer.OnTimeOutTickProgress += CooldownProgress;
            }
            return cooldownTimer;
        }
    }

    /// <summary>
    /// Availability is checked here because the base TryUse does not check it. The cooldown starts
    /// before the use is counted.
    /// </summary>
    public override bool TryUse() {
        if (!IsAvailableToUse) {
            return false;
        }
        CooldownTimer.StartTimer(rechargeTime);
        return base.TryUse();
    }
}
