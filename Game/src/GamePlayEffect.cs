/*
 * Base for pooled particle effects with a limited lifetime. Init sets the lifetime and optional
 * owner before Play. Play starts the particles and a Timer whose timeout either returns the object
 * to the pool (killSelf) or just stops the particles and drops the timer. The owner's death stops
 * the effect early. Start, end and destroy events let other code follow the effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GamePlayEffect : CachedMonoBehaviour
{
    public event Action<GamePlayEffect> StartEffectEvent;
    public event Action<GamePlayEffect> EndEffectEvent;
    public event Action<GamePlayEffect> DestroyEffectEvent;

    protected float lifeTime;
    protected Timer timer;
    protected GamePerson owner;

    [SerializeField]
    protected List<ParticleSystem> particles = new List<ParticleSystem>();
    [SerializeField]
    protected bool killSelf = true;

    /// <summary>
    /// A lifetime of zero or less falls back to the first particle system's duration and stores it.
    /// This requires particles to have at least one entry.
    /// </summary>
    public virtual float LifeTime
    {
        get
        {
            float result;
            if (lifeTime > 0)
            {
                result = lifeTime;
            }
            else
            {
                result = (lifeTime = this.particles[0].duration);
            }

            return result;
        }
    }

    public virtual void Init(float lifeTime, GamePerson owner = null)
    {
        this.lifeTime = lifeTime;
        this.owner = owner;
    }

    public virtual void Play()
    {
        // Ignores Play while an earlier timer is still running.
        if (timer != null && timer.IsStarted)
        {
            return;
        }
        OnStartEffectEvent(this);
        for (int i = 0; i < particles.Count; i++)
        {
            particles[i].Play();
        }

        this.timer = TimerManager.Instance.GetTimer(this.gameObject, false);
        if (killSelf)
        {
            this.timer.StartTimer(LifeTime);
            // Removing before adding keeps a single handler on the timer.
            this.timer.OnTimeOutTick -= KillSelf;
            this.timer.OnTimeOutTick += KillSelf;
        }
        else
        {
            // Uses LifeTime, with its fallback to particle duration.
            this.timer.StartTimer(LifeTime + 0.1f);
            this.timer.OnTimeOutTick -= Stop;
            this.timer.OnTimeOutTick += Stop;
        }
        if (owner != null)
        {
            owner.OnDeath -= OwnerKilled;
            owner.OnDeath += OwnerKilled;
        }
    }

    /// <summary>
    /// Only deactivates the object; the timer keeps running.
    /// </summary>
    public virtual void Pause()
    {
        gameObject.SetActive(false);
    }

    public virtual void Resume()
    {
        gameObject.SetActive(true);
        for (int i = 0; i < particles.Count; i++)
        {
            this.particles[i].Play();
        }
    }

    public virtual void Stop()
    {
        for (int i = 0; i < particles.Count; i++)
        {
            particles[i].Stop();
        }
        OnEndEffectEvent(this);
        if (owner != null)
        {
            owner.OnDeath -= OwnerKilled;
        }
    }

    /// <summary>
    /// The object goes back to the pool only if Play created a timer.
    /// </summary>
    public virtual void StopAndDestroy()
    {
        Stop();
        if (timer != null)
        {
            KillSelf(timer);
        }
    }

    /// <summary>
    /// Timeout handler when killSelf is off: ends the effect and discards the timer but leaves the
    /// object alive.
    /// </summary>
    protected virtual void Stop(Timer t)
    {
        Stop();
        if (this.timer != null)
        {
            Destroy(this.timer);
        }

        this.timer = null;
        if (owner != null)
        {
            owner.OnDeath -= OwnerKilled;
        }
    }

    protected virtual void KillSelf(Timer t)
    {
        t.OnTimeOutTick -= KillSelf;
        // Returns the object to the pool rather than destroying it.
        ObjectPoolController.Destroy(gameObject);
    }

    protected virtual void OwnerKilled(GamePerson owner)
    {
        owner.OnDeath -= OwnerKilled;
        // Ends the effect as a timeout would without killSelf, so the object is not pooled.
        Stop(timer);
    }

    protected virtual void OnDestroy()
    {
        if (timer != null)
        {
            timer.StopTimer();
        }

        Destroy(this.timer);
        if (owner != null)
        {
            owner.OnDeath -= OwnerKilled;
        }
        OnDestroyEffectEvent(this);
        // Clears these subscribers after the destroy event is raised.
        StartEffectEvent = null;
        DestroyEffectEvent = null;
        timer = null;
    }

    protected virtual void OnStartEffectEvent(GamePlayEffect effect)
    {
        if (StartEffectEvent != null)
        {
            StartEffectEvent(effect);
        }
    }

    protected virtual void OnEndEffectEvent(GamePlayEffect effect)
    {
        if (EndEffectEvent != null)
        {
            EndEffectEvent(effect);
        }
    }

    protected virtual void OnDestroyEffectEvent(GamePlayEffect effect)
    {
        if (DestroyEffectEvent != null)
        {
            DestroyEffectEvent(effect);
        }
    }
}
