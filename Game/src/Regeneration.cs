/*
 * Turns per-second percentage regeneration into whole-point increments handed to callbacks. Health
 * and mana each get their own Timer from TimerManager, created on first use. On each second tick,
 * the owner's maximum times its percent is added to a float accumulator, the whole part goes to
 * the callback and the fraction is kept. Starting resets the accumulator, stores the callback and
 * starts the timer, while stopping halts and resets the timer and drops the callback. Init must
 * set the owner before the first tick, since ticks read it.
 */
using System;
using UnityEngine;

public class Regeneration : CachedMonoBehaviour
{    
    #region variables

    private Timer healthTimer; // Таймер регенерации здоровья
    private Timer manaTimer; // Таймер регенерации маны

    // Аккумуляторы регенерации.
    // Нужны для того чтобы постоянно регенерирующиеся здоровье/ману можно было прерывать
    // без потери частиц.
    // Решает проблему округлений как: Ечли скорость регенерации < 1, и мы просто добавляем её
    // к здоровью, то оно не будет расти вообще из-за волшебства округлений unity.
    private float healthAccumulator;
    private float manaAccumulator;

    private GamePerson owner;

    private Action<int> incrementManaCallback;
    private Action<int> incrementHealthCallback;

    #endregion // variables

    #region auxiliary

    private Timer HealthTimer
    {
        get
        {
            if (healthTimer == null)
            {
                healthTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject);
                healthTimer.OnSecondTick += HealthSecondTick;
            }
            return healthTimer;
        }
    }

    private Timer ManaTimer
    {
        get
        {
            if (manaTimer == null)
            {
                manaTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(gameObject);
                manaTimer.OnSecondTick += ManaSecondTick;
            }
            return manaTimer;
        }
    }

    #endregion // auxiliary

    /// <summary>
    /// While set, ticks return immediately and nothing accrues, but the timers keep running.
    /// </summary>
    public bool Locked { get; set; }

    public bool IsActiveHealthRegeneration
    {
        // Reading this creates and subscribes the timer if it does not exist yet.
        get { return HealthTimer.IsWork; }
    }

    public bool IsActiveManaRegeneration
    {
        get { return ManaTimer.IsWork; }
    }

    public void Init(GamePerson gamePerson)
    {
        owner = gamePerson;
    }

    // Начать регенерировать здоровье
    public void StartHealthRegeneration(Action<int> incrementCallback)
    {
        healthAccumulator = 0f;
        incrementHealthCallback = incrementCallback;
        HealthTimer.StartTimer();
    }

    // Прервать регенерацию здоровья
    public void StopHealthRegeneration()
    {
        HealthTimer.StopTimer();
        HealthTimer.ResetTimer();
        incrementHealthCallback = null;
    }

    // Начать регенерацию маны
    public void StartManaRegeneration(Action<int> incrementCallback)
    {
        manaAccumulator = 0f;
        incrementManaCallback = incrementCallback;
        ManaTimer.StartTimer();
    }

    // Прервать регенерацию маны
    public void StopManaRegeneration()
    {
        ManaTimer.StopTimer();
        ManaTimer.ResetTimer();
        incrementManaCallback = null;
    }

    // Регенерировать здоровье
    private void HealthSecondTick()
    {
        if (Locked)
            return;

        // Example: MaxHealth 200 with 0.003 per second adds 0.6; the first tick stays below 1 and
        // returns, the second reaches 1.2, passes 1 to the callback and keeps 0.2.
        healthAccumulator += owner.MaxHealth * owner.HealthRegenerationPerSecondPercent;

        if (healthAccumulator < 1f)
            return;

        // Without a callback the accumulator keeps growing untrimmed until the next start resets
        // it to zero.
        if (incrementHealthCallback != null)
        {
            incrementHealthCallback((int)healthAccumulator);
            healthAccumulator %= 1f;
        }
    }

    // Регенерировать ману
    private void ManaSecondTick()
    {
        if (Locked)
            return;

        // Same accrual as health: MaxMana 150 at 0.01 adds 1.5 per tick, so the callback gets 1
        // and then 2 on alternate ticks.
        manaAccumulator += owner.MaxMana * owner.ManaRegenerationPerSecondPercent;

        if (manaAccumulator < 1f)
            return;

        if (incrementManaCallback != null)
        {
            incrementManaCallback((int)manaAccumulator);
            manaAccumulator %= 1f;
        }
    }

    #region MonoBehaviour functions

    private void OnDestroy()
    {
        // Destroys both timer objects obtained for this component and clears the fields.
        Destroy(healthTimer);
        Destroy(manaTimer);
        healthTimer = null;
        manaTimer = null;
    }

    #endregion // MonoBehaviour functions
}
