/*
 * On the sibling DemoAnimation's OnCustomOneCall event, moves the super-attack particle system
 * onto the serialized target's position. It then plays the effect through a coroutine that stops
 * it once its duration plus 0.1 seconds has elapsed.
 */
using UnityEngine;
using System.Collections;

public class DemoPoseidonAbilityEffects : CachedMonoBehaviour
{
	#region public fields
	
	[SerializeField] private ParticleSystem superAttackEffect;
	[SerializeField] private Transform target;
	#endregion
	
	#region private fields
	
	private DemoAnimation gamePersonAnimation;
	#endregion
	
	#region Properties
	
	private DemoAnimation GamePersonAnimation
	{
		get
		{
			return gamePersonAnimation ?? (gamePersonAnimation = GetComponent<DemoAnimation>());
		}
	}
	#endregion
	
	#region Mono behaviour
	
	private void Start()
	{
		GamePersonAnimation.OnCustomOneCall += ActivateAbility;
	}
	
	#endregion
	

	#region Skills
	
	private void ActivateAbility()
	{
		// The effect lands at the target's exact coordinates, with no offset on any axis.
		superAttackEffect.transform.position = new Vector3(target.position.x, target.position.y, target.position.z);
		ActivateEffect(superAttackEffect);
	}
	#endregion
	
	#region Effects
	
	private void ActivateEffect(ParticleSystem effect)
	{
		StartCoroutine("ActivateEffectCoroutine", effect);
	}
	
	private IEnumerator ActivateEffectCoroutine(ParticleSystem effect)
	{
		effect.Play();
		// An effect with a 1.5-second duration is stopped 1.6 seconds after Play.
		yield return new WaitForSeconds(effect.duration + 0.1f);
		effect.Stop();
	}
	#endregion
}
