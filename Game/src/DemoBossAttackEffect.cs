/*
 * Plays the boss's super-attack particle effect whenever the sibling DemoAnimation raises
 * OnCustomOneCall, then stops it once the effect's duration plus 0.1 seconds has passed.
 */
using UnityEngine;
using System.Collections;

public class DemoBossAttackEffect : CachedMonoBehaviour
{
	#region public fields

	[SerializeField] private ParticleSystem superAttackEffect;

	#endregion

	#region private fields
	protected DemoAnimation gamePersonAnimation;
	#endregion

	#region Properties

	protected DemoAnimation GamePersonAnimation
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
		GamePersonAnimation.OnCustomOneCall += () => ActivateEffect(superAttackEffect);
	}
	#endregion

	#region Effects

	protected virtual void ActivateEffect(ParticleSystem effect)
	{
		if(effect == null)
		{
			return;
		}
		StartCoroutine("ActivateEffectCoroutine", effect);
	}

	protected virtual IEnumerator ActivateEffectCoroutine(ParticleSystem effect)
	{
		effect.Play();
		// An effect with a 2-second duration is stopped 2.1 seconds after Play.
		yield return new WaitForSeconds(effect.duration + 0.1f);
		effect.Stop();
	}
	#endregion
}
