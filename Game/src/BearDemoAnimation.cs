/*
 * Plays one bear ability on the Animator: sets the ability flags, waits for an
 * AbilityAnimation-tagged state, restores speed, and clears the number later.
 */
using System.Collections;
using UnityEngine;

public class BearDemoAnimation : DemoAnimation {
    protected override IEnumerator ActivateAbilityCoroutine(int number) {
        Animator.SetBool("isActivatedAbility", true);
        Animator.SetInteger("abilityNumber", number);

        while (!currentBaseState.IsTag("AbilityAnimation")) {
            yield return null;
        }
		
        Animator.speed = 1;

        // Ability 2 keeps its number through the two-second wait; any other number is cleared at
        // once.
        if (number != 2) {
            Animator.SetInteger("abilityNumber", 0);
        }

        Animator.SetBool("isActivatedAbility", false);

        yield return new WaitForSeconds(2);

        Animator.SetInteger("abilityNumber", 0);
    }
}
