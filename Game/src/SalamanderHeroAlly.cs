/*
 * A Salamander ally hero whose second custom animator event plays a timed explosion effect, while
 * a priority 1 ability with a level starts the burning effect.
 */
using UnityEngine;

public class SalamanderHeroAlly : Ally
{
	#region Variables
	[SerializeField]
	private ParticleSystem burningEffect;
	[SerializeField]
	private ParticleSystem explosionEffect;
	#endregion

	#region MonoBehaviour functions
	protected override void Start()
	{
		base.Start();
		Animator.OnCustomTwoCallEffect += ExplosionAbilityEffect;
	}
	#endregion
	#region Getters and setters
	public override HeroType Type { get { return HeroType.Salamander; } }
	#endregion

	protected void AbilitiesChanged(AllyAbilityBase ability)
	{
		if (ability.Priority == 1 && ability.Level > 0)
			burningEffect.Play();
	}

	#region Private functions
	private void ExplosionAbilityEffect()
	{
		ActivateEffect(explosionEffect);
	}
	#endregion
}
