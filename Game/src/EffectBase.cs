/*
 * Defines effect lifetimes and stat modifiers for EffectsContainer. Every Get method returns a
 * delta that the container adds to the unmodified stat, so 0 means no change, and Hit passes
 * damage through unchanged unless overridden. EffectByTimer drives lifetime through a lazily made
 * Timer: Start runs it for duration, and its timeout calls StopEffect. StopEffect raises
 * RemoveEffectEvent, so the container removes the effect and calls End, which destroys the timer's
 * GameObject. ContainerWillBeChanged lets an existing effect absorb a matching new one by
 * restarting its own timer.
 */
using System;
using UnityEngine;

public abstract class EffectBase
{
    /// <summary>
    /// The container subscribes its Remove here, so raising this is how an effect asks to be taken
    /// out.
    /// </summary>
    public event Action<EffectBase> RemoveEffectEvent;

    public void OnRemoveEffectEvent()
    {
        if (RemoveEffectEvent != null)
            RemoveEffectEvent(this);
    }
    
    public abstract void Start(GamePerson owner);
    public abstract void Update(GamePerson owner);
    public abstract void End(GamePerson owner);
    /// <summary>
    /// Returns null to tell the container that the new effect was absorbed and must be dropped;
    /// otherwise it returns the effect, which the container keeps checking and finally adds.
    /// </summary>
    public abstract EffectBase ContainerWillBeChanged(EffectBase effect);

    public virtual DamageInfo Hit(DamageInfo hitInfo)
    {
        return hitInfo;
    }

    /// <summary>
    /// Receives the stat before any effect is applied; overrides return the amount to add, negative
    /// to lower the stat.
    /// </summary>
    public virtual float GetStrength(float baseValue)
    {
        return 0;
    }

    public virtual float GetAgility(float baseValue)
    {
        return 0;
    }

    public virtual float GetIntelligence(float baseValue)
    {
        return 0;
    }

    public virtual float GetHealthRegeneration(float baseValue)
    {
        return 0;
    }

    public virtual int GetMaxHealth(int baseValue)
    {
        return 0;
    }

    public virtual float GetManaRegeneration(float baseValue)
    {
        return 0;
    }

    public virtual int GetMaxMana(int baseValue)
    {
        return 0;
    }

    public virtual float GetDamage(float baseValue)
    {
        return 0;
    }

    public virtual float GetPhysicsResist(float baseValue)
    {
        return 0;
    }

    public virtual float GetMagicResist(float baseValue)
    {
        return 0;
    }

    public virtual int GetArmor(int baseValue)
    {
        return 0;
    }

    public virtual float GetAttackSpeed(float baseValue)
    {
        return 0;
    }

    public virtual float GetMoveSpeed(float baseValue)
    {
        return 0;
    }

    public virtual float GetDodgeChance(float baseValue)
    {
        return 0;
    }

    public virtual float GetCriticalChance(float baseValue)
    {
        return 0;
    }

    public virtual float GetCriticalDamageChance(float baseValue)
    {
        return 0;
    }

    public virtual int GetAttackRange(int baseValue)
    {
        return 0;
    }

    public virtual float GetVisualRange(float baseValue)
    {
        return 0;
    }

    /// <summary>
    /// The container or-combines these flags across its effects, so one true value is enough.
    /// </summary>
    public virtual bool IsImmortal
    {
        get { return false; }
    }

    public virtual bool IsStun
    {
        get { return false; }
    }

    public virtual bool IsInvisible
    {
        get { return false; }
    }
}

public abstract class EffectByTimer : EffectBase
{
    public event Action<float> OnEffectLifeTimeProgressChange;

    protected float duration;
    private Timer timer;

    protected Timer Timer
    {
        // Created on first use with a fresh GameObject, and created again if touched after End has
        // set the field to null.
        get { return timer ?? (timer = TimerManager.Instance.GetTimer(new GameObject(), false)); }
    }

    protected virtual void StopEffect(Timer t)
    {
        // The timer is stopped before removal is raised, so the container's call to End finds a
        // halted timer.
        Timer.StopTimer();
        Timer.OnTimeOutTick -= StopEffect;
        Timer.OnTimeOutTickProgress -= LifeTimeProgress;
        Timer.OnTimeOutTick -= StopEffect;
        // The container handler calls End, which destroys the timer object; any later use of Timer
        // builds a new one.
        OnRemoveEffectEvent();
    }

    public override void Start(GamePerson owner)
    {
        // The -= before each += keeps a handler from being attached twice if Start runs again on
        // the same effect.
        Timer.StartTimer(duration);
        Timer.OnTimeOutTick -= StopEffect;
        Timer.OnTimeOutTick += StopEffect;
        Timer.OnTimeOutTickProgress -= LifeTimeProgress;
        Timer.OnTimeOutTickProgress += LifeTimeProgress;
    }

    public override void Update(GamePerson owner)
    {
        
    }

    public override void End(GamePerson owner)
    {
        if (timer != null) 
            GameObject.Destroy(timer.gameObject);
        timer = null;
    }

    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        // Matches only the exact same runtime type and an exactly equal duration; example: two
        // durations of 5 merge, while 5 and 5.5 both stay.
        if (effect.GetType().Equals(GetType()))
            if (((EffectByTimer)effect).duration == this.duration)
            {
                // The surviving effect restarts for its full duration, which refreshes it.
                Timer.StartTimer(duration);
                return null;
            }
        return effect;
    }

    protected void LifeTimeProgress(float progress)
    {
        if (OnEffectLifeTimeProgressChange != null)
            OnEffectLifeTimeProgressChange(progress);
    }

    private void OwnerKilled(GamePerson person)
    {
        person.OnDeath -= OwnerKilled;
        StopEffect(Timer);
    }
}

public abstract class EffectByTimerWithValue : EffectByTimer
{
    protected float value;

    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        if (effect.GetType().Equals(GetType()))
        {
            var eff = ((EffectByTimerWithValue)effect);
            // The value must match as well; example: reductions of 0.3 and 0.5 with the same
            // duration are kept side by side and their deltas add up.
            if (eff.duration == this.duration && eff.value == this.value)
            {
                Timer.StartTimer(duration);
                return null;
            }
        }
        return effect;
    }
}
