/*
 * Timed shooting buff. The third custom animation event starts a timer for Duration, starts the
 * cooldown and shows a particle effect above the hero. IsActive follows the timer, and the timer's
 * timeout, Reset and Stop each stop the timer and hide the effect. The ability reports attack
 * speed scaled by AttackSpeedCoef and a crit chance equal to CriticalChanceCoef.
 */
using UnityEngine;

public class HawkExcellentShooter : AbilityCooldownBase, IDisplayedEffect
{
    [SerializeField] private ParticleSystem abilityEffect;

    private Transform effectTransform;

    private Transform EffectTransform
    {
        get { return effectTransform ?? (effectTransform = abilityEffect.transform); }
    }

    private Timer activeTimer;

    /// <summary>
    /// Таймер действия способности
    /// </summary>
    private Timer ActiveTimer
    {
        get
        {
            if (activeTimer == null)
            {
                activeTimer = TimerManager.Instance.GetTimer(gameObject, false);
                activeTimer.OnTimeOutTick += ActiveEnd;
            }
            return activeTimer;
        }
    }

    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type
    {
        get { return AttackTypeEnum.Third; }
    }

    public string EffectIconName { get { return "effect_icon_excellent_shooter"; } }

    public bool EffectIsActive { get { return IsActive; } }

    public string EffectName { get { return "DisplayedEffect_Hawk_ExcellentShooter_name"; } }


    public override float GetAttackSpeed(float baseAttackSpeed)
    {
        return baseAttackSpeed * Parameters.AttackSpeedCoef;
    }

    /// <summary>
    /// Returns the coefficient itself as the chance; the base value is not used.
    /// </summary>
    public override float GetCriticalChance(float baseCriticalChance)
    {
        return Parameters.CriticalChanceCoef;
    }

    /// <summary>
    /// Возвращает значение, указывающее включена ли способность
    /// </summary>
    public override bool IsActive
    {
        get { return ActiveTimer.IsStarted; }
    }

    /// <summary>
    /// Выполняет команду обновления способности
    /// </summary>
    public override void Reset()
    {
        ActiveEnd(ActiveTimer);
        base.Reset();
    }

    /// <summary>
    /// Выполняет команду активации способности, возвращает значение, указывающее прошло ли успешно выполнение команды
    /// </summary>
    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            StartAnimation(Type);
            owner.Animator.OnCustomThreeCall -= ActivateAbility;
            owner.Animator.OnCustomThreeCall += ActivateAbility;
            return true;
        }
        return false;
    }

    public override void Stop()
    {
        SwitchEffect(false);
        ActiveTimer.StopTimer();
        ActiveTimer.ResetTimer();
        base.Stop();
    }

    /// <summary>
    /// Reads the field rather than the property, so no timer is created just to be destroyed.
    /// Clearing it lets a later access create a new one.
    /// </summary>
    public override void Destroy()
    {
        Destroy(activeTimer);
        activeTimer = null;
        base.Destroy();
    }

    private void Update()
    {
        if (owner != null && IsActive)
        {
            EffectTransform.position = owner.Position + Vector3.up * 4;
        }
    }

    /// <summary>
    /// Обработчик прерывания способности
    /// </summary>
    private void ActiveEnd(Timer timer)
    {
        timer.StopTimer();
        timer.ResetTimer();
        SwitchEffect(false);
        ActiveEnded();
    }

    /// <summary>
    /// Активацтя способности
    /// </summary>
    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }
        owner.Animator.OnCustomThreeCall -= ActivateAbility;

        var parameters = Parameters;
        // The timer starts before the cooldown and the effect, so IsActive is already true when
        // the effect turns on.
        ActiveTimer.StartTimer(parameters.Duration);
        StartCooldown(parameters.Cooldown);
        SwitchEffect(true);

        base.Run();
    }

    private void SwitchEffect(bool isOn)
    {
        if (isOn)
        {
            abilityEffect.gameObject.SetActive(isOn);
            abilityEffect.Play();
        }
        else
        {
            abilityEffect.Stop();
            abilityEffect.gameObject.SetActive(isOn);
        }
    }
}
