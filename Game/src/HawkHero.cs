/*
 * A hawk hero with a faster turn rate that plays effects on its third ability start and third
 * custom animator event. It also turns on a crippling shot aura once a priority-1 ability is
 * learned.
 */
using UnityEngine;

public class HawkHero : Hero
{
    #region fields

    [SerializeField]
    protected AbilitiesParticleSystem cripplingShotAura;

    [SerializeField]
    protected AbilitiesParticleSystem excellentShooterEffect;
    [SerializeField]
    protected AbilitiesParticleSystem explosiveBulletEffectt;

    #endregion

    protected override float RotationSpeed
    {
        // This fixed rotation speed of 20 replaces whatever the base class supplies.
        get { return 20; }
    }

    protected override void Start()
    {
        base.Start();

        // The third ability's start triggers the explosive bullet effect, while the custom three
        // callback triggers the excellent shooter effect.
        this.Animator.OnThirdAbilityStarted += this.ActivateExplosiveBulletEffectt;
        this.Animator.OnCustomThreeCallEffect += this.ActivateExcellentShooterEffect;

    }

    #region IGamePersonParameters

    public override HeroType Type
    {
        get { return HeroType.Hawk; }
    }

    #region Abilities

    protected override void AbilitiesChanged(AbilityBase ability)
    {
        base.AbilitiesChanged(ability);
        // Any ability with Priority 1 and a level above zero plays the aura. It plays again on
        // each such change.
        if (ability.Priority == 1 && ability.Level > 0)
        {
            cripplingShotAura.Play();
        }
    }
    protected virtual void ActivateExcellentShooterEffect()
    {
        ActivateEffect(excellentShooterEffect);
    }

    protected virtual void ActivateExplosiveBulletEffectt()
    {
        ActivateEffect(explosiveBulletEffectt);
    }

    #endregion

    #endregion
}
