/*
 * Adds a rage aura particle system to the bear's first ability. It stops ability particles once
 * the owner reports the matching ability inactive.
 */
using UnityEngine;

public class BearParticalEffect : HeroParticalEffect {

	[SerializeField]
	private ParticleSystem rageAura;

	protected override void ActivateFirstAbility () {

		// Play is called only when the system isn't already playing, so a repeated activation
		// doesn't restart running particles.
		if (!firstAbility.isPlaying) {

			firstAbility.Play();
		}

		if (!rageAura.isPlaying) {

			rageAura.Play();
		}
	}
	
	protected override void AbilitiesChanged(Hero hero) {
		
		base.AbilitiesChanged (hero);
		
		AbilityBase[] abilitiesCurrent = Owner.Abilities;
		
		foreach (AbilityBase ability in abilitiesCurrent) {
			
			if ((ability.Type == AttackTypeEnum.Second) && (!ability.IsActive)) {
				
				if (this.secondAbility.isPlaying) {
					
					this.secondAbility.Stop();
				}
				
			} else if ((ability.Type == AttackTypeEnum.First) && (!ability.IsActive)) { 
				
				if (this.rageAura.isPlaying) {
					
					this.rageAura.Stop();
				}	
			}
		}	
	}	
}
