/*
 * Grants timed invisibility. Run stops the hero, restarts the cooldown at once and plays the First
 * animation. The OnCustomOneCall event then starts a lazily created timer for Parameters.Time and
 * fades the owner's meshes to half alpha. IsActive, and with it IsInvisible, follows the timer's
 * IsWork flag. On time-out or Reset, ActiveEnd fades the meshes back, stops and resets the timer
 * and calls ActiveEnded; Stop only stops and resets the timer, and Destroy releases it.
 */
using System;
using UnityEngine;

public class SnakeInvisibility : AbilityCooldownBase, IDisplayedEffect
{
    #region Instance fields
    
    private Timer activeTimer;
    
    #endregion
    #region Instance properties
    
    /// <summary>
    /// The timer is created on first access and ActiveEnd is attached only then, so each timer
    /// instance has one time-out handler.
    /// </summary>
    private Timer ActiveTimer
    {
        get
        {
            if (activeTimer == null)
            {
                activeTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(this.gameObject);
                
                this.activeTimer.OnTimeOutTick += this.ActiveEnd;
            }
            
            return activeTimer;
        }
    }
    #endregion
    #region Interface properties
    
    public override AttackTypeEnum Type { get { return AttackTypeEnum.First; } }
    public string EffectIconName        { get { return "effect_icon_snake_invisibility"; } }
    public bool   EffectIsActive        { get { return this.IsActive && this.Level > 0; } }
    public string EffectName            { get { return "DisplayedEffect_Snake_Invisibility_name"; } }
    #endregion
    #region Instance methods
    
    public override float GetDamage(float baseDamage)
    {
        // Scales damage whether or not the effect is active; a base of 50 with DamageCoef 1.2
        // gives 60.
        return baseDamage * Parameters.DamageCoef;
    }

    public override bool IsInvisible
    {
        get { return IsActive; }
    }

    public override bool IsActive
    {
        get { return ActiveTimer.IsWork; }
    }

    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            owner.StopMovement();

            CooldownTimer.ResetTimer();
            StartCooldown(Parameters.Cooldown);

            StartAnimation(Type);
            // Removing before adding leaves one subscription if Run repeats before the animation
            // event fires.
            owner.Animator.OnCustomOneCall -= ActivateAbility;
            owner.Animator.OnCustomOneCall += ActivateAbility;

            return true;
        }
        return false;
    }

    public override void Reset()
    {
        ActiveEnd(ActiveTimer);
        base.Reset();
    }

    public override void Stop()
    {
        ActiveTimer.StopTimer();
        ActiveTimer.ResetTimer();
        base.Stop();
    }

    public override void Destroy()
    {
        Destroy(activeTimer);
        activeTimer = null;
        base.Destroy();
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
            return;
            
        owner.Animator.OnCustomOneCall -= ActivateAbility;
        
        ActiveTimer.StartTimer(Parameters.Time);
        
        owner.CachedCollider.enabled = false;
        owner.CachedCollider.enabled = true;

        foreach (var meshe in owner.Meshes)
        {
            // Each mesh tweens to alpha 0.5 over 0.1 seconds; ActiveEnd tweens it back to 1.
            TweenAlpha.Begin(meshe.gameObject, 0.1f, 0.5f);
        }
        base.Run();
    }

    private void ActiveEnd(Timer timer)
    {
        // Returns early when the timer is not working, so the fade-back and ActiveEnded happen
        // only once per activation.
        if (!IsActive)
            return;
        
        foreach (var meshe in owner.Meshes)
        {
            TweenAlpha.Begin(meshe.gameObject, 0.1f, 1f);
        }

        timer.StopTimer();
        timer.ResetTimer();
        
        ActiveEnded();
    }
    #endregion
}
