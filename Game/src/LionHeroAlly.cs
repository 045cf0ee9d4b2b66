/*
 * A Lion ally hero that plays shield immortality, round kick and smashing blades particles on the
 * animator's first, second and third custom events, each stopped after its duration by
 * ActivateEffect.
 */
using UnityEngine;

public class LionHeroAlly : Ally
{
    #region Variables
	[SerializeField]
	private GameObject protectionAuraEffect;
	[SerializeField]
	private ParticleSystem shieldImmortalityEffect;
	[SerializeField]
	private ParticleSystem roundKickEffect;
	[SerializeField]
	private ParticleSystem smashingBladesEffect;
    #endregion
	
    #region MonoBehaviour functions
    protected override void Start()
	{
		base.Start();
		Animator.OnCustomOneCallEffect += ShieldImmortalityAbillityEffect;
		Animator.OnCustomTwoCallEffect += RoundKickAbillityEffect;
		Animator.OnCustomThreeCallEffect += SmashingBladesAbillityEffect;
	}
	#endregion
	#region Getters and setters
	public override HeroType Type { get { return HeroType.Lion; } }
	#endregion

	protected void AbilitiesChanged(AllyAbilityBase ability)
	{
		if (ability.Priority == 1 && ability.Level > 0)
			protectionAuraEffect.SetActive(true);
	}

	private void ShieldImmortalityAbillityEffect()
	{
		ActivateEffect(shieldImmortalityEffect);
	}

	private void RoundKickAbillityEffect()
	{
		ActivateEffect(roundKickEffect);
	}

	private void SmashingBladesAbillityEffect()
	{
		ActivateEffect(smashingBladesEffect);
	}
}
