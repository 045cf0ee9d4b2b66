/*
 * A Fox ally hero that ties its animator's custom effect events to particle systems: event one
 * plays the jerk effect, event two the backstab and event three the lightning strike. Each plays
 * through ActivateEffect, which stops it after its duration, and Start adds these handlers after
 * the base Ally setup.
 */
using UnityEngine;

public class FoxHeroAlly : Ally
{
    #region Variables
	[SerializeField]
	private ParticleSystem fastAttackEffect;
	[SerializeField]
	private ParticleSystem jerkEffect;
	[SerializeField]
	private ParticleSystem backstabEffect;
	[SerializeField]
	private ParticleSystem lightningStrikeEffect;
    #endregion

    #region MonoBehaviour functions
	protected override void Start()
	{
		base.Start();
		Animator.OnCustomOneCallEffect += FastAttackAbillityEffect;
		Animator.OnCustomTwoCallEffect += BackstabAbillityEffect;
		Animator.OnCustomThreeCallEffect += LightningStrikeAbillityEffect;
	}

    #endregion
    #region Getters and setters
    public override HeroType Type { get { return HeroType.Fox; } }
    #endregion

	protected void AbilitiesChanged(AllyAbilityBase ability)
	{
		// Starts the fast attack effect once a priority 1 ability has at least one level.
		if (ability.Priority == 1 && ability.Level > 0)
		{
			fastAttackEffect.Play();
		}
	}

	private void FastAttackAbillityEffect()
	{
		ActivateEffect(jerkEffect);
	}

	private void BackstabAbillityEffect()
	{                  
		ActivateEffect(backstabEffect);
	}

	private void LightningStrikeAbillityEffect()
	{
		ActivateEffect(lightningStrikeEffect);
	}
}
