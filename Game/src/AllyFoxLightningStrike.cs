/*
 * On the third custom animation event, the fox strikes enemies within Radius EnemyCount times,
 * each strike dealing owner Damage × DamageCoef. Run starts the animation and subscribes
 * ActivateAbility, which unsubscribes itself when it fires, so each Run yields one volley.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllyFoxLightningStrike : AllyAbilityBase
{
	[SerializeField]
	private GamePlayEffect hitEffectTemplate;

	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.Third;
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
			// Removing before adding keeps repeated Run calls from stacking handlers and striking
			// twice.
			owner.Animator.OnCustomThreeCall -= ActivateAbility;
			owner.Animator.OnCustomThreeCall += ActivateAbility;
			return true;
		}
		return false;
	}

	public override void Stop()
	{
	}

	/// <summary>
	/// Strikes EnemyCount times, hitting one enemy at a time.
	/// </summary>
	private void ActivateAbility()
	{
		if (!(owner == null) && !owner.IsDeath)
		{
			owner.Animator.OnCustomThreeCall -= ActivateAbility;
			Parameters parameters = Parameters;
			List<GamePerson> enemiesInRange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, parameters.Radius);
			// With no enemies in range, the volley is skipped.
			if (enemiesInRange.Count <= 0)
			{
				return;
			}
			// A lone enemy takes all strikes as one hit of DamageCoef × EnemyCount.
			if (enemiesInRange.Count == 1)
			{
				SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemiesInRange[0], owner.DamageType, owner.Damage * parameters.DamageCoef * (float)parameters.EnemyCount);
				return;
			}
			int i = 0;
			int index = 0;
			int sign = 1;
			// The index bounces back and forth across the list. With 3 enemies and EnemyCount 5 it
			// hits 0,1,2,1,0.
			while (true)
			{
				// An EnemyCount of zero or less ends the loop before any strike.
				if (i >= parameters.EnemyCount)
				{
					return;
				}
				i++;
				SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemiesInRange[index], owner.DamageType, owner.Damage * parameters.DamageCoef);
				PlayEffect(enemiesInRange[index]);
				index += sign;
				// Past either end, the step is undone, the direction flips and one step is taken
				// back, so with 3 enemies index 3 becomes 1.
				if (index == enemiesInRange.Count || index < 0)
				{
					index -= sign;
					sign *= -1;
					index += sign;
				}
			}
		}
	}

	private void PlayEffect(GamePerson target)
	{
		GamePlayEffect effect = ObjectPoolController.Instantiate(hitEffectTemplate.gameObject, target.titleBarPivot.position, Quaternion.identity).GetComponent<GamePlayEffect>();
		effect.transform.parent = target.titleBarPivot;
		effect.Play();
	}
}
