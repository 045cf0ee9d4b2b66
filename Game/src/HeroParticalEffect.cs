/*
 * Plays a hero's ability particle systems when its animator raises the matching custom effect
 * events. It also shows the passive-ability object once the hero has a levelled default-type
 * ability. Every particle and object reference is optional and checked for null.
 */
using UnityEngine;

[RequireComponent(typeof(Hero))]
public class HeroParticalEffect : CachedMonoBehaviour 
{
	[SerializeField]
	protected GameObject passibeAbility;
	[SerializeField]
	protected ParticleSystem firstAbility;
	[SerializeField]
	protected ParticleSystem secondAbility;
	[SerializeField]
	protected ParticleSystem thirdAbility;

	protected Hero owner;
	protected Hero Owner
	{
		get { return owner ?? (owner = this.gameObject.GetComponent<Hero>()); }
	}

	#region methods
	#region virtual methods
	protected virtual void Start ()
	{
		this.Owner.OnAbilitiesChanged += this.AbilitiesChanged;

		this.Owner.Animator.OnCustomOneCallEffect += ActivateFirstAbility;
		this.Owner.Animator.OnCustomTwoCallEffect += ActivateSecondAbility;
		this.Owner.Animator.OnCustomThreeCallEffect += ActivateThirdAbility;
	}

	protected virtual void AbilitiesChanged(Hero hero)
	{
		// AbilitiesChanged only ever switches the passive object on; nothing here turns it off
		// again.
		if(this.passibeAbility == null) return;
			
		AbilityBase[] abilities = hero.Abilities;

		foreach(AbilityBase ability in abilities)
		{
			// For example, an ability of type Default at level 1 activates the object; at level 0
			// the object stays as it was.
			if(this.passibeAbility != null && ability.Type == AttackTypeEnum.Default && ability.Level > 0)
			{
				this.passibeAbility.SetActive(true);
			}
		}
	}

	protected virtual void ActivateFirstAbility()
	{
		if(this.firstAbility != null)
			this.firstAbility.Play();
	}

	protected virtual void ActivateSecondAbility()
	{
		if(this.secondAbility != null)
			this.secondAbility.Play();
	}

	protected virtual void ActivateThirdAbility()
	{
		if(this.thirdAbility != null)
			this.thirdAbility.Play();
	}
	#endregion
	#endregion

}
