/*
 * Passive upgrade for ranged attacks: once upgraded, it adds range and scales damage by
 * DamageCoef; otherwise it adds nothing.
 */
using UnityEngine;

public class CrowAccurateShot : AbilityBase, IDisplayedEffect 
{
	public string EffectIconName => "effect_icon_crow_accurate_shot";

	public bool EffectIsActive => upgraded;

	public string EffectName => "DisplayedEffect_Crow_AccurateShot_name";

	public override AttackTypeEnum Type {
		get {
			return AttackTypeEnum.Default;
		}
	}

	public override int GetAttackRange(int baseAttackRange)
	{
		// Gives the extra range needed to reach Radius, rounded to the nearest whole number:
		// Radius 7.6 with a base of 5 gives (int)3.1, which is 3.
		return upgraded ? (int)(Parameters.Radius - baseAttackRange + 0.5f) : 0;
	}

	public override float GetDamage(float baseDamage)
	{
		return upgraded ? Parameters.DamageCoef * baseDamage: 0;
	}

	public override bool Run()
	{
		return false;
	}

	public override void Stop()
	{
		
	}
}
