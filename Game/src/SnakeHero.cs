/*
 * A Snake player hero that mirrors ability state changes with particle effects and plays the fan
 * daggers effect on the animator's third custom event. AbilitiesChanged matches the changed
 * ability's Id against each effect's AbilityID, and only the first matching branch acts.
 */
using UnityEngine;

public class SnakeHero : Hero
{   
    #region Variables
    [SerializeField]
    private AbilitiesParticleSystem poisonedBladesEffect;
    [SerializeField]
    private AbilitiesParticleSystem fanDaggersEffect;
    [SerializeField]
    private AbilitiesParticleSystem invisibilityOnEffect;
    [SerializeField]
    private AbilitiesParticleSystem invisibilityOffEffect;
    [SerializeField]
    private AbilitiesParticleSystem stiflingCloudEffect;
    #endregion

    #region Getters and setters
    public override HeroType Type { get { return HeroType.Snake; } }
    #endregion
    #region MonoBehaviour functions
    protected override void Start()
    {
        base.Start();
        Animator.OnCustomThreeCallEffect += StartFanDaggersEffect;
    }
    #endregion
    #region Virtual functions
    protected override void AbilitiesChanged(AbilityBase ability)
    {
        base.AbilitiesChanged(ability);
        if (ability.Id.Equals(invisibilityOnEffect.AbilityID))
        {
            if (ability.IsActive)
            {
                // Turning invisibility on plays the on-effect; turning it off stops that and plays
                // the off-effect instead.
                invisibilityOnEffect.Play();
            }
            else
            {
                invisibilityOnEffect.Stop();
                invisibilityOffEffect.Play();
            }                
        }
        else if (ability.Id.Equals(stiflingCloudEffect.AbilityID))
        {
            if (ability.IsActive)
            {
                // An active stifling cloud plays through ActivateEffect and is stopped at once
                // when the ability becomes inactive.
                ActivateEffect(stiflingCloudEffect);
            }
            else
            {
                stiflingCloudEffect.Stop();
            }  
        }
        else if (ability.Id.Equals(poisonedBladesEffect.AbilityID) && ability.Level > 0)
        {
            // Poisoned blades only show once the ability has a level; changes at level 0 fall
            // through with no effect.
            ActivateEffect(poisonedBladesEffect);
        }
    }

    protected virtual void StartFanDaggersEffect()
    {
        ActivateEffect(fanDaggersEffect);
    }
    #endregion
}
