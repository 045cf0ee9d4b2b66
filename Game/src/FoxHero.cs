/*
 * A fox hero that plays effects when its first and second abilities start and on the third custom
 * animator event. It starts a standing effect once a priority-1 ability is learned, and on death
 * it stops all four effect systems.
 */
using UnityEngine;

public class FoxHero : Hero
{
    #region fields

    [SerializeField]
    protected AbilitiesParticleSystem
        fastAttackEffect,
        jerkEffect,
        backstabEffect,
        lightningStrikeEffect;

    #endregion

    protected override void Start()
    {
        base.Start();

        // The first ability's start plays the jerk effect, not fastAttackEffect. That one is
        // driven only by AbilitiesChanged.
        this.Animator.OnFirstAbilityStarted += this.FastAttackAbillityEffect;
        this.Animator.OnSecondAbilityStarted += this.BackstabAbillityEffect;
        this.Animator.OnCustomThreeCallEffect += this.LightningStrikeAbillityEffect;
    }

    #region Properties

    public override HeroType Type
    {
        get { return HeroType.Fox; }
    }

    #region Abilities

    protected override void AbilitiesChanged(AbilityBase ability)
    {
        base.AbilitiesChanged(ability);
        // Any ability with Priority 1 and a level above zero starts fastAttackEffect. It is called
        // again on each such change.
        if (ability.Priority == 1 && ability.Level > 0)
        {
            fastAttackEffect.Play();
        }
    }

    protected virtual void FastAttackAbillityEffect()
    {
        ActivateEffect(jerkEffect);
    }
    protected virtual void BackstabAbillityEffect()
    {
        ActivateEffect(backstabEffect);
    }
    protected virtual void LightningStrikeAbillityEffect()
    {
        ActivateEffect(lightningStrikeEffect);
    }

    #endregion

    protected override void Death()
    {
        base.Death();
        // The effects are stopped after base.Death, so OnDeath listeners run while they are still
        // playing.
        fastAttackEffect.Stop();
        jerkEffect.Stop();
        lightningStrikeEffect.Stop();
        backstabEffect.Stop();
    }

    #endregion
}
