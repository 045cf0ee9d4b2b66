/*
 * Ground slam on a cooldown. Run plays the third attack animation; its OnCustomThreeCall event
 * starts the cooldown and hits enemies within Radius of a point six units ahead of the owner for
 * owner damage times DamageCoef.
 */
using UnityEngine;

public class BearQuake : AbilityCooldownBase 
{
	public override AttackTypeEnum Type {
		get {
			return AttackTypeEnum.Third;
		}
	}

	public override bool IsActive {
		get {
			return false;
		}
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath)
		{
			StartAnimation(Type);
			// Removing before adding keeps a single subscription if Run is called again before the
			// event fires.
			owner.Animator.OnCustomThreeCall -= ActivateAbility;
			owner.Animator.OnCustomThreeCall += ActivateAbility;
			return true;
		}
		return false;
	}

	void ActivateAbility()
	{
		if (owner == null || owner.IsDeath)
		{
			return;
		}
		var parameters = Parameters;
		StartCooldown(parameters.Cooldown);
		var damage = owner.Damage * parameters.DamageCoef;
		var list = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position + owner.CachedTransform.forward * 6, parameters.Radius);
		foreach (var enemy in list)
		{
			SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, damage);
		}
		owner.Animator.OnCustomThreeCall -= ActivateAbility;
		base.Run();
	}
}
