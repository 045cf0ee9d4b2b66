/*
 * A ranged crow hero that shows and hides an arrow object on cue from its animator and ties three
 * custom animator events to ability effects. Start casts Animator to CrowAnimation to reach the
 * arrow events, so it throws if the animator is another type. AbilitiesChanged activates the
 * accurate shot effect whenever that ability changes at a level above zero.
 */
using UnityEngine;

public class CrowHero : Hero
{
    #region fields

    [SerializeField]
    private GameObject arrow;

    [SerializeField]
    AbilitiesParticleSystem
        accurateShotEffect,
        rainOfArrowsEffect,
        arrowOfFateEffect,
        shotTheCrowEffect;

    #endregion

    public override HeroType Type
    {
        get { return HeroType.Crow; }
    }

    #region IGamePersonParameters

    protected override void Start()
    {
        base.Start();
        CrowAnimation crowAnimator = (CrowAnimation)Animator;
        // Each handler is removed before it is added, so a repeated call still leaves exactly one
        // subscription.
        crowAnimator.OnShowArrowCall -= ShowArrow;
        crowAnimator.OnShowArrowCall += ShowArrow;
        crowAnimator.OnHideArrowCall -= HideArrow;
        crowAnimator.OnHideArrowCall += HideArrow;
        Animator.OnCustomThreeCallEffect += ActivateRainOfArrowsEffect;
        Animator.OnCustomOneCallEffect += ActivateArrowOfFateEffect;
        Animator.OnCustomTwoCallEffect += ActivateShotTheCrowEffect;
    }

    protected override void AbilitiesChanged(AbilityBase ability)
    {
        base.AbilitiesChanged(ability);

        // This fires on every change to the ability, such as each level-up, as long as Level is
        // above zero.
        if (ability.Id.Equals(accurateShotEffect.AbilityID) && ability.Level > 0)
        {
            ActivateEffect(accurateShotEffect);
        }
    }

    private void ActivateRainOfArrowsEffect()
    {
        ActivateEffect(rainOfArrowsEffect);
    }

    private void ActivateArrowOfFateEffect()
    {
        ActivateEffect(arrowOfFateEffect);
    }

    private void ActivateShotTheCrowEffect()
    {
        ActivateEffect(shotTheCrowEffect);
    }

    private void ShowArrow()
    {
        // The activeSelf checks skip SetActive when the arrow is already in the wanted state.
        if (!arrow.activeSelf)
        {
            arrow.SetActive(true);
        }
    }

    private void HideArrow()
    {
        if (arrow.activeSelf)
        {
            arrow.SetActive(false);
        }
    }

    #endregion
}
