/*
 * Scales an ability's particle effect and controls its playback and self-destruction. Each
 * ParticleSystemSettings entry reads one ability parameter's progress and maps it onto one
 * particle property, or onto a choice among radius variant objects. Play(float) starts a lazily
 * fetched Timer, and its timeout raises OnDestroySystem and destroys the object. SettingUPSystem
 * is meant to run before Play so the values are in place when the particles start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AbilitiesParticleSystem : CachedMonoBehaviour
{
    [SerializeField]
    protected ParticleSystem parentSystem;
    [SerializeField]
    protected string abilityID;
    [SerializeField]
    protected float autoDestroyTime;
    private Timer timer;
    [SerializeField]
    [HideInInspector]
    protected List<ParticleSystemSettings> settings = new List <ParticleSystemSettings>();

    public event Action<AbilitiesParticleSystem> OnDestroySystem;

    /// <summary>
    /// Fetched from TimerManager on first use and cached, so only Play(float) ever creates a timer.
    /// </summary>
    protected Timer Timer
    {
        get
        {
            return timer ?? (timer = TimerManager.Instance.GetTimer(gameObject, false));
        }
    }

    public virtual ParticleSystem ParentSystem
    {
        get
        {
            return parentSystem;
        }
    }

    public virtual string AbilityID
    {
        get
        {
            return abilityID;
        }
    }

    public virtual void SettingUPSystem(IAbility ability)
    {
        foreach (ParticleSystemSettings item in settings)
        {
            item.SettingUp(ability);
        }
    }

    public virtual void Play()
    {
        ParentSystem.Play(true);
    }

    /// <summary>
    /// A nonzero destroyTime only skips the override below; the timer then runs for the serialized
    /// autoDestroyTime.
    /// </summary>
    public virtual void Play(float destroyTime)
    {
        ParentSystem.Play(true);
        if (destroyTime == 0f)
        {
            // Replaces the lifetime with the parent system's current playback time plus 0.1
            // seconds.
            autoDestroyTime = ParentSystem.time + 0.1f;
        } 

        Timer.StartTimer(autoDestroyTime);
        Timer.OnTimeOutTick += DestroySelf;
    }

    public virtual void Stop()
    {
        ParentSystem.Stop(true);
    }

    /// <summary>
    /// Listeners get OnDestroySystem before the GameObject is destroyed, so they can still read
    /// this component.
    /// </summary>
    private void DestroySelf(Timer t)
    {
        t.StopTimer();
        if (timer != null)
        {
            Destroy(timer);
        }
        timer = null;
        if (OnDestroySystem != null)
        {
            OnDestroySystem(this);
        }

        Destroy(gameObject);
    }

    [Serializable]
    protected class ParticleSystemSettings
    {
        public ParameterEnum abilitiesParameter;
        public ParticleSystemParameter particlesParameter;
        public float minValue;
        public float maxValue;
        public ParticleSystem system;
        [SerializeField]
        private List<GameObject> optionsForRadius;

        /// <summary>
        /// Returns "NONE" when no particle system is assigned.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return system != null ? system.name : "NONE";
            }
        }

        public virtual void SettingUp(IAbility ability)
        {
            // A negative progress leaves the system unchanged.
            float value = ability.GetParameterProgress(abilitiesParameter);
            if (value < 0)
            {
                return;
            }

            // Result is minValue + max(0, (maxValue - minValue) * progress). With min 1, max 3 and
            // progress 0.5 that gives 2. Progress above 1 goes past maxValue, and when maxValue <
            // minValue the result stays at minValue.
            SetValue(particlesParameter, Mathf.Max(minValue + Mathf.Max(0, (maxValue - minValue) * value)));
        }

        protected virtual void SetValue(ParticleSystemParameter parameter, float value)
        {
            switch (parameter)
            {
                case ParticleSystemParameter.Shape_Radius:
                    // The radius value is truncated to an index into optionsForRadius, so 2.7
                    // selects index 2.
                    SwitchOptions((int)value);
                    break;
                case ParticleSystemParameter.StartSize:
                    system.startSize = value;
                    break;
                case ParticleSystemParameter.StartLifetime:
                    system.startLifetime = value;
                    break;
                case ParticleSystemParameter.StartSpeed:
                    system.startSpeed = value;
                    break;
            }
        }

        protected virtual void SwitchOptions(int index)
        {
            // Clamps to the list bounds: with 3 options, index 5 becomes 2. With an empty list the
            // loop does nothing.
            index = Mathf.Max(0, Mathf.Min(optionsForRadius.Count - 1, index));
            for (int i = 0; i < optionsForRadius.Count; i++)
            {
                optionsForRadius [i].SetActive(i == index);
            }
        }

        public enum ParticleSystemParameter
        {
            Shape_Radius,
            StartSize,
            StartLifetime,
            StartSpeed
        }
    }
}
