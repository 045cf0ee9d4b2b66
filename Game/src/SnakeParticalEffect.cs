/*
 * Adds an invisibility icon to the hero particle effects. The icon plays 0.7 seconds after the
 * first ability's effect, and it stops when abilities change while the first-type ability is
 * inactive.
 */
using System.Collections;
using UnityEngine;

public class SnakeParticalEffect : HeroParticalEffect 
{
    [SerializeField]
    private ParticleSystem invisibleIcon;
    
    protected override void ActivateFirstAbility()
    {	
		base.ActivateFirstAbility();
        this.StartCoroutine("DelayInvisibleIcon");
    }

    protected override void AbilitiesChanged(Hero hero)
    {
        base.AbilitiesChanged(hero);
        
        AbilityBase[] abilities = hero.Abilities;
		foreach(AbilityBase ability in abilities)
		{
            if (ability.Type == AttackTypeEnum.First && !ability.IsActive)
            {
                this.invisibleIcon.Stop();
            }
		}
    }

    protected virtual IEnumerator DelayInvisibleIcon() 
    {		
        // The delay runs as a coroutine started by name on each first-ability event.
        yield return new WaitForSeconds(0.7f);		
        this.invisibleIcon.Play();
    }
}
