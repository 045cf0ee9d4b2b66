/*
 * Holds the inspector-set data of a cast and the lifecycle that subclasses override. Init or Run
 * stores the owner, and Run raises OnCastActivated. Stop halts and rewinds the cooldown timer, if
 * one was created, and raises OnCastDeactivated. A subclass such as InvisibleCast supplies the
 * timer through CooldownTimer and wires its timeout to StopCooldown, which raises
 * OnCastCooldownEnded. Destroy releases the timer and the GameObject, and Unity's OnDestroy then
 * raises OnDestroyInstance so any holder of the cast can drop it.
 */
using System;
using UnityEngine;

public abstract class CastBase : CachedMonoBehaviour, IInfo
{
    [SerializeField]
    string id;

    public int InstanceId
    {
        get { return this.GetInstanceID(); }
    }

    public string Id
    {
        get { return id; }
    }

    [SerializeField]
    float cooldown;

    public float Cooldown
    {
        get { return cooldown; }
    }

    [SerializeField]
    string castName;

    public virtual string Name
    {
        get { return castName; }
    }

    [SerializeField, Multiline]
    string description;

    public virtual string Description
    {
        get { return description; }
    }

    [SerializeField, Multiline]
    string shortInfo;

    public string ShortInfo
    {
        get { return shortInfo; }
    }

    [SerializeField]
    string iconName;

    public virtual string IconName
    {
        get { return iconName; }
    }

    public virtual bool IsFindTarget
    {
        get { return true; }
    }

    public virtual bool IsImmortal
    {
        get { return false; }
    }

    public virtual bool IsInvisible
    {
        get { return false; }
    }

    /// <summary>
    /// Defaults to true, so CanActive is false on the base class; subclasses that gate activation
    /// override this with their own state.
    /// </summary>
    public virtual bool IsActive
    {
        get { return true; }
    }

    /// <summary>
    /// A cast can start only while it is not already active.
    /// </summary>
    public virtual bool CanActive
    {
        get { return !IsActive; }
    }
    
    /// <summary>
    /// Each subclass decides how its timer is built and which handlers it wires; the base reads
    /// only the backing field cooldownTimer, which stays null until that getter runs.
    /// </summary>
    protected abstract Timer CooldownTimer
    {
        get;
    }

    protected Enemy lastOwner;

    protected Timer cooldownTimer;

    public event Action<CastBase> OnCastActivated;
    public event Action<CastBase> OnCastDeactivated;
    public event Action<CastBase> OnDestroyInstance;
    public event Action<CastBase> OnCastCooldownEnded;
    public event Action<float> OnCastCooldownProgressChange;

    /// <summary>
    /// Attack and Hit are no-op hooks that CastsContainer forwards to every cast it holds.
    /// </summary>
    public virtual void Attack(Damage attackInfo)
    {
        
    }

    public virtual void Hit(DamageInfo hitInfo)
    {
        
    }

    
    
    /// <summary>
    /// The owner must be an Enemy at runtime; any other GamePerson makes this cast throw
    /// InvalidCastException.
    /// </summary>
    public virtual void Run(GamePerson owner)
    {
        lastOwner = (Enemy)owner;
        CastActivated();
    }

    public virtual void Stop()
    {
        // Stays null when the subclass never touched CooldownTimer, so there is nothing to stop.
        if (cooldownTimer != null)
        {
            cooldownTimer.StopTimer();
            cooldownTimer.ResetTimer();
        }
        
        if (OnCastDeactivated != null)
            OnCastDeactivated(this);
    }

    public virtual void Reset()
    {

    }

    protected virtual void CastActivated()
    {
        if (OnCastActivated != null)
            OnCastActivated(this);
    }
    
    /// <summary>
    /// The timer is stopped and rewound before the event fires, so listeners of OnCastCooldownEnded
    /// see a timer that is no longer running.
    /// </summary>
    protected virtual void StopCooldown(Timer timer)
    {
        timer.StopTimer();
        timer.ResetTimer();
        CooldownEnded();
    }

    protected void CooldownEnded()
    {
        if (OnCastCooldownEnded != null)
            OnCastCooldownEnded(this);
    }

    protected void CooldownProgress(float progress)
    {
        if (OnCastCooldownProgressChange != null)
            OnCastCooldownProgressChange(progress);
    }

    public virtual void Init(Enemy owner)
    {
        lastOwner = owner;
    }

    /// <summary>
    /// Unity's Destroy defers removal to the end of the frame, so OnDestroy, and with it
    /// OnDestroyInstance, fires after this method returns.
    /// </summary>
    public virtual void Destroy()
    {
        Destroy(cooldownTimer);
        cooldownTimer = null;
        lastOwner = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Also runs when Unity destroys the object another way, such as on scene unload, so holders
    /// are told in that case too.
    /// </summary>
    private void OnDestroy()
    {
        if (OnDestroyInstance != null)
            OnDestroyInstance(this);
    }
}
