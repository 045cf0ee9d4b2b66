/*
 * Plays one of three ability particle systems when the sibling DemoAnimation raises the matching
 * OnCustomOne/Two/ThreeCallEffect event. Subclasses extend Start to hook further events.
 */
using UnityEngine;

public class DemoHeroAbilityEffects : CachedMonoBehaviour
{
	#region public fields

	[SerializeField] private ParticleSystem firstAbility;
	[SerializeField] private ParticleSystem secondAbility;
	[SerializeField] private ParticleSystem thirdAbility;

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

	protected virtual void Start()
	{
		GamePersonAnimation.OnCustomOneCallEffect += () => ActivateEffect(firstAbility);
		GamePersonAnimation.OnCustomTwoCallEffect += () => ActivateEffect(secondAbility);
		GamePersonAnimation.OnCustomThreeCallEffect += () => ActivateEffect(thirdAbility);
	}
	#endregion

	#region Effects

	/// <summary>
	/// An unassigned slot is skipped. The effect is only started here; nothing in this class stops
	/// it.
	/// </summary>
	protected virtual void ActivateEffect(ParticleSystem effect)
	{
		if(effect == null)
		{
			return;
		}
		effect.Play();
	}
	#endregion
}
