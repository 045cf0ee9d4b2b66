/*
 * When the sibling DemoAnimation raises OnCustomOneCall, moves the super-attack particle system
 * above the serialized target. It then plays the effect through a coroutine that stops it after
 * the effect's duration plus 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class DemoMamontAbilityEffects : CachedMonoBehaviour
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
		// A target at (2, 0, 5) puts the effect at (2, 7, 5), seven units straight above it.
		superAttackEffect.transform.position = new Vector3(target.position.x, target.position.y + 7f, target.position.z);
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
		yield return new WaitForSeconds(effect.duration + 0.1f);
		effect.Stop();
	}
	#endregion
}
