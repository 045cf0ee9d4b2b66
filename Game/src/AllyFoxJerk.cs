/*
 * Runs the ally's First-type attack animation and, on its first custom animation event, plays a
 * hit effect on each enemy in a rectangular zone in front of the ally. The zone is found in two
 * steps: a circular query from the enemy manager, then a forward and sideways distance check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AllyFoxJerk : AllyAbilityBase
{
	[SerializeField]
	private GamePlayEffect hitEffectTemplate;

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
			// Removing before adding keeps exactly one subscription across repeated calls.
			owner.Animator.OnCustomOneCall += ActivateAbility;
			return true;
		}
		return false;
	}

	public override void Stop()
	{
	}

	private void ActivateAbility()
	{
		if (!(owner == null) && !owner.IsDeath)
		{
			owner.Animator.OnCustomOneCall -= ActivateAbility;
			Parameters parameters = Parameters;
			// The query radius is 1.5 times the zone length. This catches enemies near the far
			// corners of the zone, which lie farther away than the length in straight-line
			// distance.
			List<GamePerson> enemiesInRange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, parameters.Radius * 1.5f);
			{
				foreach (GamePerson item in enemiesInRange)
				{
					if (InTheOffensiveZone(item.Position, owner, Parameters.Radius))
					{
						PlayEffect(item);
					}
				}
				return;
			}
		}
	}

	private void PlayEffect(GamePerson target)
	{
		GamePlayEffect effect = ObjectPoolController.Instantiate(hitEffectTemplate.gameObject, target.titleBarPivot.position, Quaternion.identity).GetComponent<GamePlayEffect>();
		effect.transform.parent = target.titleBarPivot;
		effect.Play();
	}

	private bool InTheOffensiveZone(Vector3 enemyPos, CachedMonoBehaviour from, float radius)
	{
		// Vector3.Angle returns degrees, and multiplying by PI/180 gives the radians that Cos and
		// Sin expect.
		float angle = Vector3.Angle(enemyPos - from.Position, from.CachedTransform.forward) * Mathf.PI / 180f;
		float distance = Vector3.Distance(enemyPos, from.Position);
		float tempDist = distance * Mathf.Cos(angle);
		float tempHeight = distance * Mathf.Sin(angle);
		// Splits the distance into a forward part and a sideways part. Example: an enemy 5 ahead
		// and 3 to the side has a distance of 5.83 and an angle of about 31°, so tempDist is 5 and
		// tempHeight is 3. It is inside when the radius is above 5. Since the angle is unsigned,
		// tempHeight is never negative.
		return tempDist < radius && tempDist >= 0f && tempHeight < 4f && tempHeight >= -4f;
	}
}
