/*
 * Passive splash on normal attacks: Attack hits every enemy within Radius of the struck target,
 * except the target itself, with the aggressor's damage times DamageCoef. Run never casts it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BearSlidingKick : AbilityBase, IDisplayedEffect 
{
	public override AttackTypeEnum Type {
		get {
			return AttackTypeEnum.Default;
		}
	}

	public string EffectIconName => "effect_icon_bear_sliding_kick";

	public bool EffectIsActive => upgraded;

	public string EffectName => "DisplayedEffect_Bear_SlidingKick_name";

	public override void Attack(Damage attackInfo)
	{
		var parameters = Parameters;
		var list = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(attackInfo.Target.transform.position, parameters.Radius);
		// The main target is removed so the splash does not hit it a second time.
		list.Remove(attackInfo.Target);
		for (int i = 0; i < list.Count; i++) 
		{
			SingletonMonoBehaviour<AttackManager>.Instance.Hit(attackInfo.Aggressor, list[i], attackInfo.Type, attackInfo.Aggressor.Damage * parameters.DamageCoef);
		}
	}

	public override bool Run()
	{
		return false;
	}

	public override void Stop()
	{

	}
}
