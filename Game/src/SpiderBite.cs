/*
 * Bites the nearest enemy in front of the spider. Run starts the First-type animation, picks the
 * target and turns toward it. The first custom animation event then starts the cooldown and, if
 * the target is still alive, hits it with scaled damage plus an EffectSpiderBite carrying a
 * regeneration amount. The target chosen in Run is kept in a field until the animation event uses
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpiderBite : AbilityCooldownBase
{
	private GamePerson target;

	/// <summary>
	/// Share of the bite damage handed to EffectSpiderBite as its first amount, truncated to int.
	/// </summary>
	[SerializeField]
	private float regenerationKoef = 0.5f;

	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.First;
		}
	}

	public override bool IsActive
	{
		get
		{
			return false;
		}
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath)
		{
			StartAnimation(Type);
			owner.Animator.OnCustomOneCall -= ActivateAbility;
			owner.Animator.OnCustomOneCall += ActivateAbility;
			target = GetTarget();
			if (target != null)
			{
				// Uses the owner's own y so the turn stays horizontal.
				owner.CachedTransform.LookAt(new Vector3(target.Position.x, Owner.Position.y, target.Position.z));
			}
			return true;
		}
		return false;
	}

	private void ActivateAbility()
	{
		if (!(owner == null) && !owner.IsDeath)
		{
			owner.Animator.OnCustomOneCall -= ActivateAbility;
			Parameters parameters = Parameters;
			// The cooldown starts even when the target is gone or dead.
			StartCooldown(parameters.Cooldown);
			if (target != null && !target.IsDeath)
			{
				float damage = owner.Damage * parameters.DamageCoef;
				List<EffectBase> effects = new List<EffectBase>
				{
					new EffectSpiderBite(Owner, (int)(damage * regenerationKoef), damage, parameters.Time)
				};
				SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, target, owner.DamageType, damage, null, null, effects);
			}
			base.Run();
		}
	}

	private GamePerson GetTarget(float radius = 13f)
	{
		List<GamePerson> enemiesInRange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(this.owner.Position, radius);
		if (enemiesInRange.Count == 0)
		{
			return null;
		}
		GamePerson result = null;
		// Starting above the radius lets any in-range enemy become the first candidate.
		float nearestDistance = radius + 1f;
		{
			foreach (GamePerson item in enemiesInRange)
			{
				float angle = Vector3.Angle(item.Position - base.owner.Position, base.owner.CachedTransform.forward) * Mathf.PI / 180f;
				float distance = Vector3.Distance(item.Position, base.owner.Position);
				float sideOffset = distance * Mathf.Sin(angle);
				// Keeps the closest enemy whose sideways offset from the facing line is under 4.
				// Enemies behind the spider also pass, because the angle's sine ignores front and
				// back. Returns null if none qualify.
				if (sideOffset < 4f && sideOffset >= -4f && distance < nearestDistance)
				{
					result = item;
					nearestDistance = distance;
				}
			}
			return result;
		}
	}
}
