/*
 * A Lion player hero, built on Hero rather than Ally, that plays particle effects when the
 * animator starts each of its three abilities. Shield immortality plays on the first, round kick
 * on the second and smashing blades on the third. AbilitiesChanged keeps the base handling and
 * adds a protection aura once the priority 1 ability has a level.
 */
using UnityEngine;

public class LionHero : Hero
{
    #region Variables
    [SerializeField]
    protected AbilitiesParticleSystem protectionAuraEffect;
    [SerializeField]
    protected AbilitiesParticleSystem shieldImmortalityEffect;
    [SerializeField]
    protected AbilitiesParticleSystem roundKickEffect;
    [SerializeField]
    protected AbilitiesParticleSystem smashingBladesEffect;
    [SerializeField]
    protected AbilitiesParticleSystem targetSmashingBlades;
    #endregion

    #region MonoBehaviour functions
    protected override void Start()
    {
        base.Start();
        //---
        Animator.OnFirstAbilityStarted += ShieldImmortalityAbillityEffect;
        Animator.OnSecondAbilityStarted += RoundKickAbillityEffect;
        Animator.OnThirdAbilityStarted += SmashingBladesAbillityEffect;
    }
    #endregion
    #region Getters and setters
    public override HeroType Type { get { return HeroType.Lion; } }
    #endregion
    #region Virtual functions
    protected override void AbilitiesChanged(AbilityBase ability)
    {
        // Base handling runs first; the aura starts only when the priority 1 ability reaches level
        // 1 or higher.
        base.AbilitiesChanged(ability);
        if (ability.Priority == 1 && ability.Level > 0)
            protectionAuraEffect.Play();
    }

    protected virtual void ShieldImmortalityAbillityEffect()
    {
        ActivateEffect(shieldImmortalityEffect);
    }

    protected virtual void RoundKickAbillityEffect()
    {
        ActivateEffect(roundKickEffect);
    }

    protected virtual void SmashingBladesAbillityEffect()
    {
        // Looks the ability up by the effect's AbilityID; when found, both the caster and target
        // systems are configured from it, and both systems play either way.
        IAbility ability = AbilitiesContainer.GetAbility(smashingBladesEffect.AbilityID);
        if (ability != null)
        {
            smashingBladesEffect.SettingUPSystem(ability);
            targetSmashingBlades.SettingUPSystem(ability);
        }
        smashingBladesEffect.Play();
        targetSmashingBlades.Play();        
    }
    #endregion
}
