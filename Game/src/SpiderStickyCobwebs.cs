/*
 * A passive spider ability. Once it has been upgraded, each of the owner's attacks also carries an
 * EffectSpiderStickyCobwebs with movement-slowdown and attack-speed coefficients and a pooled
 * particle effect. The IDisplayedEffect members supply the icon and name keys and show the effect
 * as active exactly while upgraded.
 */
using UnityEngine;

public class SpiderStickyCobwebs : AbilityBase, IDisplayedEffect
{
	[SerializeField]
	private AbilitiesParticleSystem effectTemplate;

	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.Default;
		}
	}

	public string EffectIconName
	{
		get
		{
			return "effect_icon_spider_sticky_cobwebs";
		}
	}

	public bool EffectIsActive
	{
		get
		{
			return upgraded;
		}
	}

	public string EffectName
	{
		get
		{
			return "DisplayedEffect_Spider_StickyСobwebs_name";
		}
	}

	public override void Attack(Damage attackInfo)
	{
		if (owner != null)
		{
			if (upgraded)
			{
				Parameters parameters = Parameters;
				// A separate pooled particle instance is taken for every attack and handed to that
				// attack's effect.
				AbilitiesParticleSystem effect = ObjectPoolController.Instantiate(effectTemplate.gameObject).GetComponent<AbilitiesParticleSystem>();
				attackInfo.Effects.Add(new EffectSpiderStickyCobwebs(parameters.SlowdownMoveCoef, parameters.AttackSpeedCoef, effect));
			}
			// When owner is null, neither the extra effect nor the base attack runs.
			base.Attack(attackInfo);
		}
	}
}
