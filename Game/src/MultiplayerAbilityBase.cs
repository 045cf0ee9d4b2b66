/*
 * An abstract base for a two-sided ability component. It holds serialized display info, a mana
 * cost, an effect lifetime and a cooldown length. Subclasses implement OwnerRun and OpponentRun,
 * and use three timers the base creates lazily from TimerManager: one for the cooldown and one
 * each for the owner and opponent effect. The cooldown timer is wired on creation so that its
 * ticks and timeout raise the owner cooldown events. Protected invocator methods raise each event
 * only when it has subscribers.
 */
using System;
using UnityEngine;

public abstract class MultiplayerAbilityBase : CachedMonoBehaviour, IInfo
{
    #region Info
    [SerializeField]
    protected string id;
    public string Id { get { return id; } }

    [SerializeField]
    protected string abilityName;
    /// <summary>
    /// The serialized string is passed through Localized() on every read, so the field holds a
    /// lookup key rather than display text; the same applies to Description and ShortInfo.
    /// </summary>
    public string Name { get { return abilityName.Localized(); } }

    [SerializeField]
    protected string abilityDescription;
    public string Description { get { return abilityDescription.Localized(); } }

    [SerializeField]
    protected string abilityShortInfo;
    public string ShortInfo { get { return abilityShortInfo.Localized(); } }

    [SerializeField]
    protected string abilityIconName;
    public virtual string IconName { get { return abilityIconName; } }

    /// <summary>
    /// The base always reports active. Because CanActive requires !IsActive, a subclass that does
    /// not override this can never pass CanActive.
    /// </summary>
    public virtual bool IsActive { get { return true; } }
    #endregion

    [SerializeField]
    protected int manaCost = 300;
    public virtual int ManaCost { get { return manaCost; } }

    public virtual bool EnoughMana
    {
        get
        {
            // Returns false when there is no current hero. Otherwise it passes whenever cost does
            // not exceed mana, so a cost of 300 with exactly 300 mana is enough.
            return HeroManager.CurrentHero != null && !(ManaCost > HeroManager.CurrentHero.Mana);
        }
    }

    [SerializeField]
    protected float lifeTime = 10f;
    public float LifeTime { get { return lifeTime; } }

    [SerializeField]
    protected float coolDownTime = 20f;
    public float CoolDownTime { get { return coolDownTime; } }

    #region States
    /// <summary>
    /// All three checks must hold. Reading CooldownTimer here creates and wires that timer on the
    /// first call if it does not exist yet.
    /// </summary>
    public virtual bool CanActive { get { return !(IsActive) && EnoughMana && !(CooldownTimer.IsStarted); } }

    #region Owner events
    /// <summary>
    /// Owner and opponent events are kept separate so the side that cast the ability and the side
    /// it was cast against can be handled independently.
    /// </summary>
    public event Action<MultiplayerAbilityBase> OnOwnerEffectActivated;
    public event Action<MultiplayerAbilityBase> OnOwnerEffectDeactivated;
    public event Action<MultiplayerAbilityBase> OnOpponentEffectActivated;
    public event Action<MultiplayerAbilityBase> OnOpponentEffectDeactivated;

    public event Action<MultiplayerAbilityBase> OnOwnerAbilityCooldownEnded;
    public event Action<MultiplayerAbilityBase> OnOwnerAbilityCooldownStarted;
    public event Action<MultiplayerAbilityBase> OnOpponentAbilityCooldownEnded;
    public event Action<MultiplayerAbilityBase> OnOpponentAbilityCooldownStarted;

    public event Action<float> OnOwnerAbilityCooldownProgressChange;
    public event Action<float> OnOwnerAbilityCooldownRemainingTimeChange;
    public event Action<float> OnOpponentAbilityCooldownProgressChange;
    public event Action<float> OnOpponentAbilityCooldownRemainingTimeChange;
    #endregion
    #endregion

    #region Timers
    protected Timer cooldownTimer;
    public Timer CooldownTimer
    {
        get
        {
            // The handlers are attached only inside this creation branch, so each is subscribed
            // once no matter how often the property is read.
            if (cooldownTimer == null)
            {
                cooldownTimer = TimerManager.Instance.GetTimer(gameObject);
                // On timeout StopCooldown stops and resets the timer and raises
                // OwnerCooldownEnded, which makes CooldownTimer.IsStarted false again and lets
                // CanActive pass.
                cooldownTimer.OnTimeOutTick += StopCooldown;
                cooldownTimer.OnTimeOutTickProgress += OwnerCooldownProgress;
                cooldownTimer.OnTimeOutTickRemainingTime += OwnerRemainingTime;
            }
            return cooldownTimer;
        }
    }

    protected Timer ownerEffectTimer;
    /// <summary>
    /// The effect timers are created without any handlers. Each subclass attaches its own timeout
    /// handler when it activates an effect.
    /// </summary>
    public Timer OwnerEffectTimer { get { return ownerEffectTimer = ownerEffectTimer ?? TimerManager.Instance.GetTimer(gameObject); } }

    protected Timer opponentEffectTimer;
    public Timer OpponentEffectTimer { get { return opponentEffectTimer = opponentEffectTimer ?? TimerManager.Instance.GetTimer(gameObject); } }
    #endregion

    public abstract void OwnerRun();
    public abstract void OpponentRun();

    /// <summary>
    /// Ends both effects but leaves the cooldown timer untouched.
    /// </summary>
    public virtual void Stop()
    {
        StopOwnerEffect();
        StopOpponentEffect();
    }

    /// <summary>
    /// Receives the timer that timed out, which is the cooldown timer wired above.
    /// </summary>
    protected virtual void StopCooldown(Timer timer)
    {
        timer.StopTimer();
        timer.ResetTimer();
        OwnerCooldownEnded();
    }

    #region OverridableEffectStateMethods
    public virtual void StopOwnerEffect()
    {
        // The timer is only stopped if it already exists, so calling this before any activation
        // creates no timer. The deactivated event is still raised in that case.
        if (ownerEffectTimer != null)
        {
            ownerEffectTimer.StopTimer();
            ownerEffectTimer.ResetTimer();
        }
        OwnerEffectDeactivated();
    }

    public virtual void StopOpponentEffect()
    {
        if (opponentEffectTimer != null)
        {
            opponentEffectTimer.StopTimer();
            opponentEffectTimer.ResetTimer();
        }
        OpponentEffectDeactivated();
    }
    #endregion

    #region EventsInvocators
    /// <summary>
    /// Each invocator checks for subscribers first, so raising an event that no one has subscribed
    /// to does nothing.
    /// </summary>
    protected void OwnerEffectActivated()
    {
        if (OnOwnerEffectActivated != null)
        {
            OnOwnerEffectActivated(this);
        }
    }
    protected void OwnerEffectDeactivated()
    {
        if (OnOwnerEffectDeactivated != null)
        {
            OnOwnerEffectDeactivated(this);
        }
    }
    protected void OpponentEffectActivated()
    {
        if (OnOpponentEffectActivated != null)
        {
            OnOpponentEffectActivated(this);
        }
    }
    protected void OpponentEffectDeactivated()
    {
        if (OnOpponentEffectDeactivated != null)
        {
            OnOpponentEffectDeactivated(this);
        }
    }

    protected void OwnerCooldownStarted()
    {
        if (OnOwnerAbilityCooldownStarted != null)
        {
            OnOwnerAbilityCooldownStarted(this);
        }
    }

    protected void OwnerCooldownEnded()
    {
        if (OnOwnerAbilityCooldownEnded != null)
        {
            OnOwnerAbilityCooldownEnded(this);
        }
    }

    /// <summary>
    /// Forwarded from the cooldown timer's progress tick; the value's range is whatever Timer
    /// reports.
    /// </summary>
    protected void OwnerCooldownProgress(float progress)
    {
        if (OnOwnerAbilityCooldownProgressChange != null)
        {
            OnOwnerAbilityCooldownProgressChange(progress);
        }
    }

    protected void OwnerRemainingTime(float time)
    {
        if (OnOwnerAbilityCooldownRemainingTimeChange != null)
        {
            OnOwnerAbilityCooldownRemainingTimeChange(time);
        }
    }

    protected void OpponentCooldownStarted()
    {
        if (OnOpponentAbilityCooldownStarted != null)
        {
            OnOpponentAbilityCooldownStarted(this);
        }
    }
    protected void OpponentCooldownEnded()
    {
        if (OnOpponentAbilityCooldownEnded != null)
        {
            OnOpponentAbilityCooldownEnded(this);
        }
    }

    /// <summary>
    /// Unlike the owner progress method, this one has no timer attached by the base class, so it
    /// fires only when a caller invokes it directly.
    /// </summary>
    protected void OpponentCooldownProgress(float progress)
    {
        if (OnOpponentAbilityCooldownProgressChange != null)
        {
            OnOpponentAbilityCooldownProgressChange(progress);
        }
    }

    protected void OpponentRemainingTime(float time)
    {
        if (OnOpponentAbilityCooldownRemainingTimeChange != null)
        {
            OnOpponentAbilityCooldownRemainingTimeChange(time);
        }
    }
    #endregion
}
