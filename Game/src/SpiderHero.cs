/*
 * A Spider player hero whose animator custom events one, two and three play the spider bite,
 * poison bomb and poisonous sphere effects through ActivateEffect. AbilitiesChanged keeps the base
 * handling and starts the sticky cobwebs effect for a priority 1 ability that has a level.
 */
using UnityEngine;

public class SpiderHero : Hero
{
    #region Variables
    [SerializeField]
    private AbilitiesParticleSystem stickyСobwebsRootEffect;
    [SerializeField]
    private AbilitiesParticleSystem spiderBiteRootEffect;
    [SerializeField]
    private AbilitiesParticleSystem poisonBombRootEffect;
    [SerializeField]
    private AbilitiesParticleSystem poisonousSphereRootEffect;
    #endregion

    #region Getters and setters
    public override HeroType Type { get { return HeroType.Spider; } }
    #endregion
    #region MonoBehaviour functions
    protected override void Start()
    {
        base.Start();
        Animator.OnCustomOneCallEffect += ShowSpiderBiteEffect;
        Animator.OnCustomTwoCallEffect += ShowPoisonBombEffect;
        Animator.OnCustomThreeCallEffect += ShowPoisonousSphereEffect;
    }
    #endregion
    #region Virtual functions
    protected override void AbilitiesChanged(AbilityBase ability)
    {
        base.AbilitiesChanged(ability);
        // Runs on every change of a priority 1 ability with a level above zero, so each further
        // change calls Play on the cobweb effect again.
        if (ability.Priority == 1 && ability.Level > 0)
        {
            stickyСobwebsRootEffect.Play();
        }
    }    
    #endregion
    #region Private functions
    private void ShowSpiderBiteEffect()
    {
        ActivateEffect(spiderBiteRootEffect);
    }
    private void ShowPoisonBombEffect()
    {
        ActivateEffect(poisonBombRootEffect);
    }
    private void ShowPoisonousSphereEffect()
    {
        ActivateEffect(poisonousSphereRootEffect);
    }
    #endregion
}
