/*
 * Bear version of hero ability activation. It matches the base coroutine, except that ability
 * number 2 keeps its abilityNumber parameter set after the ability animation is reached.
 */
using System.Collections;
using UnityEngine;

public class BearAnimation : HeroAnimation {
	protected override IEnumerator ActivateAbilityCoroutine(int number) {
		Animator.SetBool("isActivatedAbility", true);
		Animator.SetInteger("abilityNumber", number);
		
		while (!this.currentBaseState.IsTag("AbilityAnimation")) {
			
			yield return null;
		}
		
		Animator.speed = 1.0f;
		
		if (number != 2) {
			Animator.SetInteger("abilityNumber", 0);
		}
		
		Animator.SetBool("isActivatedAbility", false);
	}
}
