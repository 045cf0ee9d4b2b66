/*
 * A Salamander player hero that plays an explosion effect when its second ability starts, and
 * preview effects when the first and third start. Reaching a level in the priority 1 ability
 * configures the burning effect from that ability and starts it.
 */
using UnityEngine;

public class SalamanderHero : Hero
{
    #region Variables
    [SerializeField]
    protected AbilitiesParticleSystem burningEffect;
    [SerializeField]
    protected AbilitiesParticleSystem explosionEffect;
    [SerializeField]
    private AbilitiesParticleSystem fireBallPreview;
    [SerializeField]
    private AbilitiesParticleSystem meteorRainPreview;
    #endregion

    #region MonoBehaviour functions
    protected override void Start()
    {
        base.Start();
        //---
        Animator.OnSecondAbilityStarted += ExplosionAbilityEffect;

        Animator.OnFirstAbilityStarted += FireBallPreview;
        Animator.OnThirdAbilityStarted += MeteorRainPreview;
    }
    #endregion
    #region Getters and setters
    public override HeroType Type { get { return HeroType.Salamander; } }
    #endregion
    #region Virtual functions
    protected override void AbilitiesChanged(AbilityBase ability)
    {
        base.AbilitiesChanged(ability);
        if (ability.Priority == 1 && ability.Level > 0)
        {
            // Configured from the ability on every such change before playing, so the burning
            // effect follows the ability it was given.
            burningEffect.SettingUPSystem(ability);
            burningEffect.Play();
        }        
    }
    protected virtual void ExplosionAbilityEffect()
    {
        ActivateEffect(explosionEffect);
    }

    protected virtual void FireBallPreview()
    {
        // Previews are played directly rather than through ActivateEffect, so nothing here stops
        // them.
        fireBallPreview.Play();
    }
    protected virtual void MeteorRainPreview()
    {
        meteorRainPreview.Play();
    }    
    #endregion
}
